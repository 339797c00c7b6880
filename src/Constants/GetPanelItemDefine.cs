/*
 * Integer codes for three panel item types, plus a seven-digit limit for displayed counts.
 */
namespace Constants
{
    public class GetPanelItemDefine
    {
        public const int GET_PANEL_ITEM_TYPE_HPHEAL = 0;
        public const int GET_PANEL_ITEM_TYPE_SPHEAL = 1;
        public const int GET_PANEL_ITEM_TYPE_MONEY = 2;
        public const int GET_PANEL_ITEM_DISP_NUM_DIGIT = 7;
    }
}
