namespace ZENVITEC
{
    /// <summary>
    /// 定数
    /// Resources paths of the unit status icons, in the order of UtilUI.GetUnitStatus.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// ステータスアイコン格納フォルダ.
        /// </summary>
        private const string StatusIconDirectory = "status_icon/";

        public const string HPIcon = StatusIconDirectory + "icon_hp";
        public const string SPIcon = StatusIconDirectory + "icon_sp";
        public const string PhysicsAtkIcon = StatusIconDirectory + "icon_physics_atk";
        public const string PhysocsDefIcon = StatusIconDirectory + "icon_physics_def";
        public const string MagicAtkIcon = StatusIconDirectory + "icon_magic_atk";
        public const string MagicDefIcon = StatusIconDirectory + "icon_magic_def";
        public const string CriticalIcon = StatusIconDirectory + "icon_critical";
    }
}
