/*
 * Object name strings; the cut count of 12 equals the length of the twelve-character list prefix.
 */
namespace Constants
{
    public class NameDefine
    {
        public const string LIST_UNITS_NAME = "ListMonster_";
        public const int CUT_STRING_LIST_UNITS = 12;

        public const string LOADING_EFFECT_NAME = "LoadingRoot";        
    }
}
