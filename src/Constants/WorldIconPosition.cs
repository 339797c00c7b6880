/*
 * Landing points for five world icons as X and Y pairs indexed 0 to 4; signed values from -160 to
 * 160 place them on both sides of the origin.
 */
namespace Constants
{
    public class WorldIconPosition
    {
        //ポジション系
        public const float WORLD_ICON_0_X = -60;           //ワールドアイコンが着弾する座標
        public const float WORLD_ICON_0_Y = -90;
        public const float WORLD_ICON_1_X = -160;
        public const float WORLD_ICON_1_Y = 50;
        public const float WORLD_ICON_2_X = -50;
        public const float WORLD_ICON_2_Y = 160;
        public const float WORLD_ICON_3_X = 160;
        public const float WORLD_ICON_3_Y = 140;
        public const float WORLD_ICON_4_X = 140;
        public const float WORLD_ICON_4_Y = 0;
    }
}
