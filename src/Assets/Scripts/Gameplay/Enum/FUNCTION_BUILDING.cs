// Building types by what they do (svr_building's "type").
public enum FUNCTION_BUILDING
{
    /// <summary>
    /// BuildingModel.GetMaxLevelByFunction takes this number as a building type.
    /// </summary>
    WORKSHOP = 8, // 工坊: equipment
}
