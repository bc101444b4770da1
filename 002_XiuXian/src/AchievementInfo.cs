/*
 * Holds one achievement's Price and its Taked and Unlock flags.
 */
namespace XiuXian
{    
    public class AchievementInfo
    {
        public int Price { get; set; }
        public bool Taked { get; set; }
        public bool Unlock { get; set; }
    }
}
