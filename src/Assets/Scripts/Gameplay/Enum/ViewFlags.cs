// The states the windows' views switch on.
public class ViewFlags
{
    public class ForgePack
    {
        public enum PageStatus
        {
            ForgePackPage = 0,
            ForgeEquipDetailsPage = 1,
        }

        // the pack's tabs: the equipment's position (0: all)
        public enum EquipType
        {
            AllTypeBtn = 0,
            HeadTypeBtn = 1,
            ChestTypeBtn = 2,
            LegTypeBtn = 3,
            WidgetTypeBtn = 4,
            WeaponTypeBtn = 5,
        }
    }
}
