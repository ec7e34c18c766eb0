// The pages of the forge's matter windows.
public class PageState
{
    // ForgeMatter
    public const int FORGE_SOUL_PAGE = 0;
    public const int FORGE_PARTS_PAGE = 1;
    public const int FORGE_CRYSTAL_MATERIAL_PAGE = 2;
    public const int FORGE_CRYSTAL_PAGE = 3;
    // ForgeMatterDetails
    public const int DETAIL_MATERIAL = 0;
    public const int DETAIL_SOUL_CRYSTAL = 1;
    // ForgeOthersEquipBrief
    public const int OTHERS_EQUIP_BRIEF_PAGE = 0;
}
