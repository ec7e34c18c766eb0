/*
 * Builds the research screens' data by joining the static research tables, their texts, the
 * player's levels from svr_research, building levels, resource totals and the running research
 * action. The category list and the research lists go through MakeResearchBrief, while
 * GetResearchDetail starts from GetResearchBrief and adds the next level's costs, buff and
 * rewards. GetRequirementList checks the next level's needs against what the player has, and
 * GetResearchStatus picks a status from those results in a fixed order. Every call reads the
 * tables fresh, and the class keeps no state between calls.
 */
using System.Collections.Generic;

// The player's researches: their levels from svr_research ({id: level}), what they are from
// game_research and doc_research, their categories (trees) from game_research_tree and
// doc_research_tree, and the running research, an action of the player (ACTION_RESEARCH).
public class ResearchModel
{
    // what a research needs (game_research's "require" "type")
    private const int REQUIRE_BUILDING = 1;
    private const int REQUIRE_RESEARCH = 2;
    private const int REQUIRE_RESOURCE = 3;

    // the reward type that names a resource in doc_rewards ("3_id")
    private const int RESOURCE_REWARD_TYPE = 3;

    // the label of a category the castle is too low for ("Castle Lv {0} required")
    private const int CASTLE_LEVEL_NEED_LABEL = 18044;

    // the research's level; 0 if the player has none
    public static int GetLevel(int id)
    {
        DataTable table = DataManager.GetTable("svr_research");
        // A missing table, an invalid table and a research the player has never started all give
        // 0, so they look the same to callers.
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(id.ToString()))
            return 0;
        return table.m_data[id.ToString()].i;
    }

    // the research the player is running now (its end not passed); m_action_id is
    // ActionDetail.INVALID_ACTION_ID when there is none
    public static ActionDetail GetResearchingAction()
    {
        List<ActionDetail> action_list = ActionModel.GetActionDetailList(Const.ACTION_ENUM.ACTION_RESEARCH, 0);
        foreach (ActionDetail action in action_list)
        {
            // Only an action with a research param whose end is still ahead counts, so an action
            // past its end time reads as no running research. GetResearchStatus depends on this
            // when it casts m_param without a check.
            if (action.m_param is ActionParamResearch && action.m_time_end > TimerManager.GameTime())
                return action;
        }
        // The first matching action is taken, and when none matches, the invalid action's id is
        // what callers compare against.
        return ActionModel.GetInvalidAction();
    }

    // the research's category; -1 for an unknown research
    public static int GetResearchCategory(int id)
    {
        GameBaseData.Research research;
        // An unknown id gives -1, which no known research has as its category.
        if (GameData.GetResearchDict().TryGetValue(id, out research))
            return research.category;
        return -1;
    }

    // the categories in order, each opened by the castle's level (game_research_tree's "castle_level")
    public static List<ResearchCategoryBrief> GetResearchCategoryBriefList()
    {
        List<ResearchCategoryBrief> brief_list = new List<ResearchCategoryBrief>();
        Dictionary<int, GameBaseData.ResearchTree> tree_dict = GameData.GetResearchTreeDict();
        // The dictionary's keys are copied and sorted so that categories always come out in
        // ascending order, whatever order the dictionary holds them in.
        List<int> category_list = new List<int>(tree_dict.Keys);
        category_list.Sort();
        // The castle's level is read once for all categories, as the highest level among the
        // castle buildings.
        int castle_level = BuildingModel.GetMaxLevelByType(BuildingModel.CASTLE_TYPE);
        foreach (int category in category_list)
        {
            ResearchCategoryBrief brief = new ResearchCategoryBrief();
            brief.m_category = category;
            brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESEARCH_CATEGORY, category);
            brief.m_desc = string.Empty;
            DocmBaseData.ResearchTree doc_tree;
            if (DocmData.TryResearchTreeById(category, out doc_tree))
                brief.m_desc = doc_tree.name;
            // For example, with a castle at level 12 and a tree needing 15, m_can_research is
            // false and m_not_meet_desc is label 18044 filled with "15".
            brief.m_can_research = castle_level >= tree_dict[category].castle_level;
            brief.m_not_meet_desc = brief.m_can_research ? string.Empty
                : DocmData.GetEscLabel(CASTLE_LEVEL_NEED_LABEL, tree_dict[category].castle_level.ToString());
            brief_list.Add(brief);
        }
        return brief_list;
    }

    // the researches of a category in id order (their places in its tree)
    private static List<int> GetResearchIdList(Dictionary<int, GameBaseData.Research> research_dict, int category)
    {
        return GameData.GetIdList(research_dict, research => research.category == category);
    }

    public static List<ResearchBrief> GetResearchBriefList(int category)
    {
        List<ResearchBrief> brief_list = new List<ResearchBrief>();
        Dictionary<int, GameBaseData.Research> research_dict = GameData.GetResearchDict();
        // The running action is looked up once and passed to every brief, so the whole list agrees
        // on which research is running.
        ActionDetail researching = GetResearchingAction();
        foreach (int id in GetResearchIdList(research_dict, category))
            brief_list.Add(MakeResearchBrief(id, research_dict[id], researching));
        return brief_list;
    }

    // the research's place in its category's list (its tree's [i]tech_item); -1 if unknown
    public static int GetIndexInResearchBriefListByID(int id)
    {
        // An unknown id gets category -1, so the list cannot contain it and IndexOf returns -1.
        return GetResearchIdList(GameData.GetResearchDict(), GetResearchCategory(id)).IndexOf(id);
    }

    // an unknown research is an INVALID node
    public static ResearchBrief GetResearchBrief(int id)
    {
        GameBaseData.Research research;
        if (!GameData.GetResearchDict().TryGetValue(id, out research))
        {
            ResearchBrief invalid = new ResearchBrief();
            invalid.m_id = id;
            invalid.m_category = -1;
            invalid.m_name = string.Empty;
            invalid.m_icon_name = string.Empty;
            invalid.m_node_status = (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_INVALID;
            invalid.m_research_status = (int)RESEARCH_STATUS.RESEARCH_CANNOT_UPGRADE;
            invalid.m_action_id = ActionDetail.INVALID_ACTION_ID;
            return invalid;
        }
        // A known research gets its own lookup of the running action, unlike the list path, which
        // shares one lookup.
        return MakeResearchBrief(id, research, GetResearchingAction());
    }

    private static ResearchBrief MakeResearchBrief(int id, GameBaseData.Research research, ActionDetail researching)
    {
        ResearchBrief brief = new ResearchBrief();
        brief.m_id = id;
        brief.m_category = research.category;
        brief.m_node_status = research.node;
        brief.m_name = string.Empty;
        DocmBaseData.Research doc_research;
        if (DocmData.TryResearchById(id, out doc_research))
            brief.m_name = doc_research.name;
        brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESEARCH, id);
        brief.m_level = GetLevel(id);
        // levels[i] describes reaching level i+1, so the count of entries is the top level; at
        // level 0 the next level's data is in levels[0].
        brief.m_top_level = research.levels.Count;

        // The needs are those for the level after m_level; at the top level the list is empty.
        List<Requirement> require_list = GetRequirementList(research, brief.m_level);
        brief.m_research_status = GetResearchStatus(id, research, require_list, researching);
        // A research with any level is unlocked; otherwise only research and building needs decide
        // it, and missing resources do not lock it.
        brief.m_is_unlock = brief.m_level > 0 || (IsMeeted(require_list, REQUIRE_RESEARCH) && IsMeeted(require_list, REQUIRE_BUILDING));
        brief.m_is_researching = brief.m_research_status == (int)RESEARCH_STATUS.RESEARCH_UPGRADING;
        // This is the id of whichever research is running, not necessarily this one;
        // m_is_researching is what tells whether it is this one.
        brief.m_action_id = researching.m_action_id;
        // The end time is 0 when nothing is running.
        brief.m_end_time = researching.m_action_id == ActionDetail.INVALID_ACTION_ID ? 0 : researching.m_time_end;
        return brief;
    }

    // the research with its next level: needs, rewards, costs and the buff at this level and the next
    public static ResearchDetail GetResearchDetail(int id)
    {
        ResearchBrief brief = GetResearchBrief(id);
        ResearchDetail detail = new ResearchDetail();
        detail.m_id = id;
        detail.m_name = brief.m_name;
        detail.m_icon_name = brief.m_icon_name;
        detail.m_level = brief.m_level;
        detail.m_top_level = brief.m_top_level;
        detail.m_research_status = brief.m_research_status;
        detail.m_action_id = brief.m_action_id;
        detail.m_end_time = brief.m_end_time;
        detail.m_desc = string.Empty;
        detail.m_requirement = new List<Requirement>();
        detail.m_buff_list = new List<BuffReward>();
        detail.m_reward_list = new List<Reward>();

        GameBaseData.Research research;
        if (!GameData.GetResearchDict().TryGetValue(id, out research))
            return detail;
        DocmBaseData.Research doc_research;
        bool has_doc = DocmData.TryResearchById(id, out doc_research);
        if (has_doc)
            detail.m_desc = doc_research.desc;

        // The buff values are still filled in when buff_id is 0, but no BuffReward is added to
        // m_buff_list.
        detail.m_need_show_level_buff = research.buff_id != 0;
        detail.m_cur_level_bonus_type = research.percent;
        detail.m_next_level_bonus_type = research.percent;
        // For example, at level 3 the current buff is levels[2].buff, and at level 0 it is 0.
        detail.m_cur_level_buff_value = detail.m_level > 0 ? research.levels[detail.m_level - 1].buff : 0;
        // At the top level the next buff equals the current one, and the needs, costs, buffs and
        // rewards keep their empty or default values.
        if (detail.m_level >= detail.m_top_level)
        {
            detail.m_next_level_buff_value = detail.m_cur_level_buff_value;
            return detail;
        }

        // Indexing levels by the current level gives the next level, so a research at level 3
        // reads levels[3] to reach level 4.
        GameBaseData.ResearchLevel next_level = research.levels[detail.m_level];
        detail.m_next_level_buff_value = next_level.buff;
        detail.m_requirement = GetRequirementList(research, detail.m_level);
        detail.m_gem_cost = next_level.gem;
        detail.m_basic_upgrade_time = next_level.time;
        // The upgrade time starts equal to the basic time, and nothing here shortens it.
        detail.m_upgrade_time = next_level.time;
        if (detail.m_need_show_level_buff)
        {
            BuffReward buff = new BuffReward();
            buff.m_id = research.buff_id;
            buff.m_type = research.percent;
            buff.m_name = has_doc ? doc_research.short_desc : string.Empty;
            // Only the gain is shown; for example, a current buff of 5 and a next buff of 8 give a
            // value of 3.
            buff.m_val = detail.m_next_level_buff_value - detail.m_cur_level_buff_value;
            detail.m_buff_list.Add(buff);
        }
        detail.m_reward_list = DataUtil.ParseRewardList(next_level.reward);
        return detail;
    }

    // what the level after this one needs, each with what the player has; none at the top level
    private static List<Requirement> GetRequirementList(GameBaseData.Research research, int level)
    {
        List<Requirement> require_list = new List<Requirement>();
        // This guard keeps levels[level] in range once the research is at or above its top level.
        if (level >= research.levels.Count)
            return require_list;
        foreach (GameBaseData.Require require in research.levels[level].require)
        {
            Requirement requirement = new Requirement(false);
            requirement.m_type = require.type;
            requirement.m_id = require.id;
            requirement.m_require = require.num;
            switch (require.type)
            {
                case REQUIRE_BUILDING:
                    requirement.m_own = BuildingModel.GetMaxLevelByType(require.id);
                    requirement.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, require.id);
                    DocmBaseData.Building doc_building;
                    if (DocmData.TryBuildingById(require.id, out doc_building))
                        requirement.m_name = doc_building.name;
                    // The player's level and the needed level are passed as one argument joined by
                    // "&", for example "7&10".
                    requirement.m_desc = DocmData.GetEscLabel(STRING_DEF._8_LV_LOWERCASE_NUM, requirement.m_own + "&" + require.num);
                    break;
                case REQUIRE_RESEARCH:
                    requirement.m_own = GetLevel(require.id);
                    requirement.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESEARCH, require.id);
                    DocmBaseData.Research doc_research;
                    if (DocmData.TryResearchById(require.id, out doc_research))
                        requirement.m_name = doc_research.name;
                    requirement.m_desc = DocmData.GetEscLabel(STRING_DEF._8_LV_LOWERCASE_NUM, requirement.m_own + "&" + require.num);
                    break;
                case REQUIRE_RESOURCE:
                    // Resource needs compare against the player's total of that resource, not a
                    // per-city amount.
                    requirement.m_own = ResourceModel.GetTotalResourceById(require.id);
                    requirement.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, require.id);
                    requirement.m_name = DocmData.GetRewardName(RESOURCE_REWARD_TYPE, require.id);
                    // The amounts are written with commas, for example "12,500/20,000".
                    requirement.m_desc = Util.LongValueToCommaString(requirement.m_own) + "/" + Util.LongValueToCommaString(require.num);
                    break;
            }
            // A need counts as met when the player's amount is equal to the needed amount or more.
            requirement.m_meeted = requirement.m_own >= require.num;
            require_list.Add(requirement);
        }
        return require_list;
    }

    // whether every need of the type is met
    private static bool IsMeeted(List<Requirement> require_list, int type)
    {
        // An empty list, or one with no needs of the type, counts as met.
        foreach (Requirement requirement in require_list)
        {
            if (requirement.m_type == type && !requirement.m_meeted)
                return false;
        }
        return true;
    }

    // the first that holds: this one running, not a normal node or at its top level, a research
    // needed, a building needed, another one running (with too few resources as well), too few
    // resources, else it can be upgraded
    private static int GetResearchStatus(int id, GameBaseData.Research research, List<Requirement> require_list, ActionDetail researching)
    {
        bool has_researching = researching.m_action_id != ActionDetail.INVALID_ACTION_ID;
        // The cast relies on has_researching being true only for an action that
        // GetResearchingAction matched as an ActionParamResearch.
        if (has_researching && ((ActionParamResearch)researching.m_param).m_id == id)
            return (int)RESEARCH_STATUS.RESEARCH_UPGRADING;
        // Nodes other than normal ones, and researches at their top level, cannot be upgraded,
        // even if their needs would be met.
        if (research.node != (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_NORMAL || GetLevel(id) >= research.levels.Count)
            return (int)RESEARCH_STATUS.RESEARCH_CANNOT_UPGRADE;
        if (!IsMeeted(require_list, REQUIRE_RESEARCH))
            return (int)RESEARCH_STATUS.RESEARCH_2_HIGH_LEVEL_TECH_NEED;
        if (!IsMeeted(require_list, REQUIRE_BUILDING))
            return (int)RESEARCH_STATUS.RESEARCH_MORE_HIGH_LEVEL_NEED;
        bool lack_resource = !IsMeeted(require_list, REQUIRE_RESOURCE);
        // When another research is running, the status only tells whether resources are also
        // lacking. For example, with another research running and too few resources, the result is
        // RESEARCH_NO_NOT_ENOUGH_RESOURCE_AND_GEM.
        if (has_researching)
            return lack_resource ? (int)RESEARCH_STATUS.RESEARCH_NO_NOT_ENOUGH_RESOURCE_AND_GEM : (int)RESEARCH_STATUS.RESEARCH_RESEARCHING_OTEHR_TECH;
        if (lack_resource)
            return (int)RESEARCH_STATUS.RESEARCH_LACK_OF_RESOURCES;
        return (int)RESEARCH_STATUS.RESEARCH_CAN_UPGRADE;
    }
}
