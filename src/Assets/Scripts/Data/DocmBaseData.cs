/*
 * Turns named configuration tables fetched from DataManager into typed collections and can write
 * them back out as one JSON string. InitBaseData loads one table per call: it takes the main
 * table's JSON, merges in an optional extension table, picks the target field by table name, and
 * parses with BaseDataUtil.TryParse into a Dictionary or List of a nested row struct or of
 * strings. Names that parse go into m_has_init_set so repeat calls return early. Init nulls the
 * fields it lists and clears that set. ToJson runs the fields the other way through
 * BaseDataUtil.ToJson.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A holder with public fields, so callers read the parsed tables straight off an instance. A table
/// field is null before its table has parsed, and Init sets the fields it lists back to null, so
/// callers should load a table through InitBaseData before they read its field.
/// </summary>
public class DocmBaseData {
    /// <summary>
    /// The field's declared type is what BaseDataUtil.TryParse is asked to produce in InitBaseData.
    /// Changing a field from Dictionary to List, or changing its key type, changes which parse the
    /// matching case binds to.
    /// </summary>
    public Dictionary<int, Account> doc_account;
    public Dictionary<int, Age> doc_age;
    /// <summary>
    /// Keyed by string rather than int. It is filled from the table named doc_alliance_gift_new,
    /// not from a table that matches this field's name, but ToJson still writes it under
    /// doc_alliance_gift.
    /// </summary>
    public Dictionary<string, AllianceGift> doc_alliance_gift;
    /// <summary>
    /// A List rather than a Dictionary, so rows are held in sequence with no lookup key.
    /// AllianceLanguage rows carry their own int id, which is the only thing here that tells them
    /// apart.
    /// </summary>
    public List<AllianceLanguage> doc_alliance_language;
    public Dictionary<int, AlliancePosition> doc_alliance_position;
    public Dictionary<int, AllianceQuest> doc_alliance_quest;
    public Dictionary<int, Bounty> doc_bounty;
    public Dictionary<int, BuffEquipFunc> doc_buff_equip_func;
    public Dictionary<int, BuffInfo> doc_buff_info;
    public Dictionary<int, Building> doc_building;
    public Dictionary<int, Chat> doc_chat;
    public Dictionary<int, DailyQuest> doc_daily_quest;
    public Dictionary<int, DecorationSeries> doc_decoration_series;
    public Dictionary<int, DragonMonsterSkill> doc_dragon_monster_skill;
    public Dictionary<int, DragonSkill> doc_dragon_skill;
    /// <summary>
    /// The value type is a plain string, so each entry is a single text value with no row struct
    /// and no TryParse of its own.
    /// </summary>
    public Dictionary<int, string> doc_dragon;
    public Dictionary<int, EquipmentCrystal> doc_equipment_crystal;
    public Dictionary<int, EquipmentMaterial> doc_equipment_material;
    /// <summary>
    /// Filled from the table named doc_equipment_pieces. InitBaseData has no case for a table
    /// called doc_equipment_parts, so that name would return false.
    /// </summary>
    public Dictionary<int, EquipmentParts> doc_equipment_parts;
    public Dictionary<int, EquipmentSoul> doc_equipment_soul;
    /// <summary>
    /// String values with no row struct, the same shape as doc_dragon and doc_guide.
    /// </summary>
    public Dictionary<int, string> doc_equipment_quality;
    public Dictionary<int, EquipmentSpecialCrystal> doc_equipment_special_crystal;
    public Dictionary<int, EquipmentSubSeries> doc_equipment_sub_series;
    public Dictionary<int, Equipment> doc_equipment;
    public Dictionary<int, ErrInfo> doc_err_info;
    public Dictionary<int, Event> doc_event;
    public List<Fort> doc_fort;
    public Dictionary<int, Guardian> doc_guardian;
    /// <summary>
    /// Another int-to-string table with no row struct around its values.
    /// </summary>
    public Dictionary<int, string> doc_guide;
    public Dictionary<int, Guider> doc_guider;
    /// <summary>
    /// Three levels deep: each Help row holds a dictionary of HelpContent entries, and each
    /// HelpContent holds a list of Content sections.
    /// </summary>
    public Dictionary<int, Help> doc_help;
    public Dictionary<int, Item> doc_item;
    /// <summary>
    /// Lists such as this one keep rows in order. Knight rows carry their own string id, because
    /// the container supplies no key.
    /// </summary>
    public List<Knight> doc_knight;
    public List<KnightPosition> doc_knight_position;
    public Dictionary<int, Label> doc_label;
    /// <summary>
    /// Each GemFactory row folds its positional keys name0, name1 and onward into one list of
    /// strings.
    /// </summary>
    public Dictionary<int, GemFactory> doc_gem_factory;
    public Dictionary<int, Lang> doc_lang;
    public Dictionary<int, Language> doc_language;
    public Dictionary<int, LordSkill> doc_lord_skill;
    public Dictionary<int, Mail> doc_mail;
    public Dictionary<int, MarchStatus> doc_march_status;
    public Dictionary<int, MarchType> doc_march_type;
    public Dictionary<int, More> doc_more;
    public Dictionary<int, News> doc_news;
    public Dictionary<int, NotificationType> doc_notification_type;
    /// <summary>
    /// String-keyed, like doc_alliance_gift and doc_rewards, so lookups into it use text keys
    /// rather than ints.
    /// </summary>
    public Dictionary<string, PlayerInfo> doc_player_info;
    public List<Province> doc_province;
    public Dictionary<int, Quest> doc_quest;
    public Dictionary<int, Rank> doc_rank;
    public Dictionary<int, ResearchTree> doc_research_tree;
    public List<Research> doc_research;
    public List<Resource> doc_resource;
    /// <summary>
    /// Maps string keys straight to string values. It is the only table here where both the key and
    /// the value are plain strings.
    /// </summary>
    public Dictionary<string, string> doc_rewards;
    public Dictionary<int, ScrollType> doc_scroll_type;
    public Dictionary<int, SupportMailBody> doc_support_mail_body;
    public List<SupportMail> doc_support_mail;
    public Dictionary<int, Task> doc_task;
    public Dictionary<int, Tile> doc_tile;
    public Dictionary<int, Tips> doc_tips;
    public Dictionary<int, TitleDesc> doc_title_desc;
    public Dictionary<int, Title> doc_title;
    public List<TroopType> doc_troop_type;
    public List<Troop> doc_troop;
    public Dictionary<int, VipQuest> doc_vip_quest;
    public Dictionary<int, World> doc_world;

    /// <summary>
    /// Holds the table names whose parse has succeeded, stored as they were passed to InitBaseData,
    /// for example doc_alliance_gift_new rather than the field name. InitBaseData returns true at
    /// once for any name already in here, and Init empties it.
    /// </summary>
    public HashSet<string> m_has_init_set = new HashSet<string>();

    /// <summary>
    /// Leaves every table field at its default of null. Nothing is loaded until InitBaseData is
    /// called for each table.
    /// </summary>
    public DocmBaseData(){}

    /// <summary>
    /// Builds one JSON object with a member for each table field. Each value comes from
    /// BaseDataUtil.ToJson over that field's current contents, and the method returns the object's
    /// text. The member names are field names, so doc_alliance_gift and doc_equipment_parts appear
    /// under those names and not under the table names InitBaseData loads them by.
    /// </summary>
    public string ToJson(){
        // Created as an OBJECT so each AddField call below becomes a named member of this single
        // object.
        var json = new JSONObject(JSONObject.Type.OBJECT);
        // The value passed is whatever the field holds at call time, including a field that was
        // never loaded or was nulled by Init.
        json.AddField("doc_account", BaseDataUtil.ToJson(doc_account));
        json.AddField("doc_age", BaseDataUtil.ToJson(doc_age));
        json.AddField("doc_alliance_gift", BaseDataUtil.ToJson(doc_alliance_gift));
        json.AddField("doc_alliance_language", BaseDataUtil.ToJson(doc_alliance_language));
        json.AddField("doc_alliance_position", BaseDataUtil.ToJson(doc_alliance_position));
        json.AddField("doc_alliance_quest", BaseDataUtil.ToJson(doc_alliance_quest));
        json.AddField("doc_bounty", BaseDataUtil.ToJson(doc_bounty));
        json.AddField("doc_buff_equip_func", BaseDataUtil.ToJson(doc_buff_equip_func));
        json.AddField("doc_buff_info", BaseDataUtil.ToJson(doc_buff_info));
        json.AddField("doc_building", BaseDataUtil.ToJson(doc_building));
        json.AddField("doc_chat", BaseDataUtil.ToJson(doc_chat));
        json.AddField("doc_daily_quest", BaseDataUtil.ToJson(doc_daily_quest));
        json.AddField("doc_decoration_series", BaseDataUtil.ToJson(doc_decoration_series));
        json.AddField("doc_dragon_monster_skill", BaseDataUtil.ToJson(doc_dragon_monster_skill));
        json.AddField("doc_dragon_skill", BaseDataUtil.ToJson(doc_dragon_skill));
        json.AddField("doc_dragon", BaseDataUtil.ToJson(doc_dragon));
        json.AddField("doc_equipment_crystal", BaseDataUtil.ToJson(doc_equipment_crystal));
        json.AddField("doc_equipment_material", BaseDataUtil.ToJson(doc_equipment_material));
        json.AddField("doc_equipment_parts", BaseDataUtil.ToJson(doc_equipment_parts));
        json.AddField("doc_equipment_soul", BaseDataUtil.ToJson(doc_equipment_soul));
        json.AddField("doc_equipment_quality", BaseDataUtil.ToJson(doc_equipment_quality));
        json.AddField("doc_equipment_special_crystal", BaseDataUtil.ToJson(doc_equipment_special_crystal));
        json.AddField("doc_equipment_sub_series", BaseDataUtil.ToJson(doc_equipment_sub_series));
        json.AddField("doc_equipment", BaseDataUtil.ToJson(doc_equipment));
        json.AddField("doc_err_info", BaseDataUtil.ToJson(doc_err_info));
        json.AddField("doc_event", BaseDataUtil.ToJson(doc_event));
        json.AddField("doc_fort", BaseDataUtil.ToJson(doc_fort));
        json.AddField("doc_guardian", BaseDataUtil.ToJson(doc_guardian));
        json.AddField("doc_guide", BaseDataUtil.ToJson(doc_guide));
        json.AddField("doc_guider", BaseDataUtil.ToJson(doc_guider));
        json.AddField("doc_help", BaseDataUtil.ToJson(doc_help));
        json.AddField("doc_item", BaseDataUtil.ToJson(doc_item));
        json.AddField("doc_knight", BaseDataUtil.ToJson(doc_knight));
        json.AddField("doc_knight_position", BaseDataUtil.ToJson(doc_knight_position));
        json.AddField("doc_label", BaseDataUtil.ToJson(doc_label));
        json.AddField("doc_gem_factory", BaseDataUtil.ToJson(doc_gem_factory));
        json.AddField("doc_lang", BaseDataUtil.ToJson(doc_lang));
        json.AddField("doc_language", BaseDataUtil.ToJson(doc_language));
        json.AddField("doc_lord_skill", BaseDataUtil.ToJson(doc_lord_skill));
        json.AddField("doc_mail", BaseDataUtil.ToJson(doc_mail));
        json.AddField("doc_march_status", BaseDataUtil.ToJson(doc_march_status));
        json.AddField("doc_march_type", BaseDataUtil.ToJson(doc_march_type));
        json.AddField("doc_more", BaseDataUtil.ToJson(doc_more));
        json.AddField("doc_news", BaseDataUtil.ToJson(doc_news));
        json.AddField("doc_notification_type", BaseDataUtil.ToJson(doc_notification_type));
        json.AddField("doc_player_info", BaseDataUtil.ToJson(doc_player_info));
        json.AddField("doc_province", BaseDataUtil.ToJson(doc_province));
        json.AddField("doc_quest", BaseDataUtil.ToJson(doc_quest));
        json.AddField("doc_rank", BaseDataUtil.ToJson(doc_rank));
        json.AddField("doc_research_tree", BaseDataUtil.ToJson(doc_research_tree));
        json.AddField("doc_research", BaseDataUtil.ToJson(doc_research));
        json.AddField("doc_resource", BaseDataUtil.ToJson(doc_resource));
        json.AddField("doc_rewards", BaseDataUtil.ToJson(doc_rewards));
        json.AddField("doc_scroll_type", BaseDataUtil.ToJson(doc_scroll_type));
        json.AddField("doc_support_mail_body", BaseDataUtil.ToJson(doc_support_mail_body));
        json.AddField("doc_support_mail", BaseDataUtil.ToJson(doc_support_mail));
        json.AddField("doc_task", BaseDataUtil.ToJson(doc_task));
        json.AddField("doc_tile", BaseDataUtil.ToJson(doc_tile));
        json.AddField("doc_tips", BaseDataUtil.ToJson(doc_tips));
        // doc_title is added before doc_title_desc, the reverse of their declaration order. The
        // order of these calls is the order in which the members are added.
        json.AddField("doc_title", BaseDataUtil.ToJson(doc_title));
        json.AddField("doc_title_desc", BaseDataUtil.ToJson(doc_title_desc));
        json.AddField("doc_troop_type", BaseDataUtil.ToJson(doc_troop_type));
        json.AddField("doc_troop", BaseDataUtil.ToJson(doc_troop));
        json.AddField("doc_vip_quest", BaseDataUtil.ToJson(doc_vip_quest));
        json.AddField("doc_world", BaseDataUtil.ToJson(doc_world));
        // m_has_init_set is not written, so the output carries table contents only and says
        // nothing about which tables InitBaseData has marked as loaded.
        return json.ToString();
    }

    /// <summary>
    /// Resets the holder. It sets the parsed collections listed below to null and empties
    /// m_has_init_set, the set that InitBaseData's early return depends on.
    /// </summary>
    public void Init(){
        doc_account = null;
        doc_age = null;
        doc_alliance_gift = null;
        doc_alliance_language = null;
        doc_alliance_position = null;
        doc_alliance_quest = null;
        doc_bounty = null;
        doc_buff_equip_func = null;
        doc_buff_info = null;
        doc_building = null;
        doc_chat = null;
        doc_daily_quest = null;
        doc_decoration_series = null;
        doc_dragon_monster_skill = null;
        doc_dragon_skill = null;
        doc_equipment_crystal = null;
        doc_equipment_material = null;
        doc_equipment_parts = null;
        doc_equipment_soul = null;
        doc_equipment_quality = null;
        doc_equipment_special_crystal = null;
        doc_equipment_sub_series = null;
        doc_equipment = null;
        doc_err_info = null;
        doc_event = null;
        doc_fort = null;
        doc_guide = null;
        doc_guider = null;
        doc_item = null;
        doc_knight = null;
        doc_knight_position = null;
        doc_label = null;
        doc_gem_factory = null;
        doc_lang = null;
        doc_language = null;
        doc_lord_skill = null;
        doc_mail = null;
        doc_march_status = null;
        doc_march_type = null;
        doc_more = null;
        doc_news = null;
        doc_province = null;
        doc_quest = null;
        doc_rank = null;
        doc_research_tree = null;
        doc_research = null;
        doc_resource = null;
        doc_rewards = null;
        doc_scroll_type = null;
        doc_support_mail_body = null;
        doc_support_mail = null;
        doc_task = null;
        doc_tile = null;
        doc_tips = null;
        doc_title = null;
        doc_title_desc = null;
        doc_troop_type = null;
        doc_troop = null;
        doc_vip_quest = null;
        doc_world = null;
        // Clearing the set matters as much as the nulls. Without it, InitBaseData would keep
        // returning true for a name whose field has just been set to null.
        m_has_init_set.Clear();
    }

    /// <summary>
    /// Loads one table by name into its matching field and reports whether that worked. It returns
    /// true at once if the name already succeeded. It returns false when DataManager has no data
    /// for the name, or when no case below matches it. Otherwise it returns BaseDataUtil.TryParse's
    /// result. For example, InitBaseData("doc_item") fills doc_item, and
    /// InitBaseData("doc_equipment_pieces") fills doc_equipment_parts.
    /// </summary>
    public bool InitBaseData(string table_name){
        // Returns early on repeat calls, so a table is parsed once until Init clears the set. This
        // also skips both DataManager lookups below.
        if (m_has_init_set.Contains(table_name)) {
            return true;
        }

        // Fetches the main table first, then an extension table whose name is Const.SUB_PREFIX
        // followed by the same table name.
        var tb = DataManager.GetTable(table_name);
        var tbsub = DataManager.GetTable(Const.SUB_PREFIX + table_name); // 获取扩展表数据
        // Only the main table is required, so a missing extension table on its own does not fail
        // the load. Returning here leaves the target field and m_has_init_set unchanged.
        if(tb == null || tb.m_data == null){
            return false;
        }
        // js is the JSON that gets parsed. When a usable extension table exists, it is combined
        // into js first.
        var js = tb.m_data;
        // The extension is used only if its table exists and JSONObject.IsValid accepts its data.
        // Otherwise the main table's JSON is parsed alone.
        if(tbsub != null && JSONObject.IsValid(tbsub.m_data))
        {
            // Hands the extension data to js.AddTotalField before any parsing, so whatever that
            // call adds to js is part of what the switch parses.
            js.AddTotalField(tbsub.m_data);
        }

        // Stays false unless a case's parse succeeds. The default case returns before this value
        // is read.
        bool result = false;
        
        // Logged before the switch, so the name appears at warning level even when it then falls
        // into the default case or fails to parse.
        Debug.LogWarning("befin : " + table_name);

        // Each case pairs a table name with the field it fills. The declared type of the out
        // argument decides which BaseDataUtil.TryParse form runs, so Dictionary fields, List
        // fields and string-valued fields all share this one call shape.
        switch (table_name) {
            case "doc_account":{
                result = BaseDataUtil.TryParse(js, out doc_account);
            }
            break;
            case "doc_age":{
                result = BaseDataUtil.TryParse(js, out doc_age);
            }
            break;
            // The table name carries a _new suffix that the field name lacks. Passing
            // doc_alliance_gift instead falls through to the default case and returns false.
            case "doc_alliance_gift_new":{
                result = BaseDataUtil.TryParse(js, out doc_alliance_gift);
            }
            break;
            // The target is a List field, so this table's rows are kept in order instead of by
            // key.
            case "doc_alliance_language":{
                result = BaseDataUtil.TryParse(js, out doc_alliance_language);
            }
            break;
            case "doc_alliance_position":{
                result = BaseDataUtil.TryParse(js, out doc_alliance_position);
            }
            break;
            case "doc_alliance_quest":{
                result = BaseDataUtil.TryParse(js, out doc_alliance_quest);
            }
            break;
            case "doc_bounty":{
                result = BaseDataUtil.TryParse(js, out doc_bounty);
            }
            break;
            case "doc_buff_equip_func":{
                result = BaseDataUtil.TryParse(js, out doc_buff_equip_func);
            }
            break;
            case "doc_buff_info":{
                result = BaseDataUtil.TryParse(js, out doc_buff_info);
            }
            break;
            case "doc_building":{
                result = BaseDataUtil.TryParse(js, out doc_building);
            }
            break;
            case "doc_chat":{
                result = BaseDataUtil.TryParse(js, out doc_chat);
            }
            break;
            case "doc_daily_quest":{
                result = BaseDataUtil.TryParse(js, out doc_daily_quest);
            }
            break;
            case "doc_decoration_series":{
                result = BaseDataUtil.TryParse(js, out doc_decoration_series);
            }
            break;
            case "doc_dragon_monster_skill":{
                result = BaseDataUtil.TryParse(js, out doc_dragon_monster_skill);
            }
            break;
            case "doc_dragon_skill":{
                result = BaseDataUtil.TryParse(js, out doc_dragon_skill);
            }
            break;
            // doc_dragon holds plain strings, so this table has no row struct.
            case "doc_dragon":{
                result = BaseDataUtil.TryParse(js, out doc_dragon);
            }
            break;
            case "doc_equipment_crystal":{
                result = BaseDataUtil.TryParse(js, out doc_equipment_crystal);
            }
            break;
            case "doc_equipment_material":{
                result = BaseDataUtil.TryParse(js, out doc_equipment_material);
            }
            break;
            // The table name and the field name differ here: the doc_equipment_pieces table fills
            // doc_equipment_parts with EquipmentParts rows.
            case "doc_equipment_pieces":{
                result = BaseDataUtil.TryParse(js, out doc_equipment_parts);
            }
            break;
            case "doc_equipment_soul":{
                result = BaseDataUtil.TryParse(js, out doc_equipment_soul);
            }
            break;
            // Fills the string-valued doc_equipment_quality. Like doc_dragon and doc_guide, it has
            // no row struct.
            case "doc_equipment_quality":{
                result = BaseDataUtil.TryParse(js, out doc_equipment_quality);
            }
            break;
            case "doc_equipment_special_crystal":{
                result = BaseDataUtil.TryParse(js, out doc_equipment_special_crystal);
            }
            break;
            case "doc_equipment_sub_series":{
                result = BaseDataUtil.TryParse(js, out doc_equipment_sub_series);
            }
            break;
            case "doc_equipment":{
                result = BaseDataUtil.TryParse(js, out doc_equipment);
            }
            break;
            case "doc_err_info":{
                result = BaseDataUtil.TryParse(js, out doc_err_info);
            }
            break;
            case "doc_event":{
                result = BaseDataUtil.TryParse(js, out doc_event);
            }
            break;
            // doc_fort is a List field, so rows land in the order the parse yields them, and each
            // Fort keeps its own string id.
            case "doc_fort":{
                result = BaseDataUtil.TryParse(js, out doc_fort);
            }
            break;
            case "doc_guardian":{
                result = BaseDataUtil.TryParse(js, out doc_guardian);
            }
            break;
            // Another string-valued table, with no row struct.
            case "doc_guide":{
                result = BaseDataUtil.TryParse(js, out doc_guide);
            }
            break;
            case "doc_guider":{
                result = BaseDataUtil.TryParse(js, out doc_guider);
            }
            break;
            // Fills doc_help, whose rows nest HelpContent and Content structs below them.
            case "doc_help":{
                result = BaseDataUtil.TryParse(js, out doc_help);
            }
            break;
            case "doc_item":{
                result = BaseDataUtil.TryParse(js, out doc_item);
            }
            break;
            case "doc_knight":{
                result = BaseDataUtil.TryParse(js, out doc_knight);
            }
            break;
            case "doc_knight_position":{
                result = BaseDataUtil.TryParse(js, out doc_knight_position);
            }
            break;
            case "doc_label":{
                result = BaseDataUtil.TryParse(js, out doc_label);
            }
            break;
            // GemFactory rows read their names by position, starting at name0.
            case "doc_gem_factory":{
                result = BaseDataUtil.TryParse(js, out doc_gem_factory);
            }
            break;
            case "doc_lang":{
                result = BaseDataUtil.TryParse(js, out doc_lang);
            }
            break;
            case "doc_language":{
                result = BaseDataUtil.TryParse(js, out doc_language);
            }
            break;
            case "doc_lord_skill":{
                result = BaseDataUtil.TryParse(js, out doc_lord_skill);
            }
            break;
            case "doc_mail":{
                result = BaseDataUtil.TryParse(js, out doc_mail);
            }
            break;
            case "doc_march_status":{
                result = BaseDataUtil.TryParse(js, out doc_march_status);
            }
            break;
            case "doc_march_type":{
                result = BaseDataUtil.TryParse(js, out doc_march_type);
            }
            break;
            case "doc_more":{
                result = BaseDataUtil.TryParse(js, out doc_more);
            }
            break;
            case "doc_news":{
                result = BaseDataUtil.TryParse(js, out doc_news);
            }
            break;
            case "doc_notification_type":{
                result = BaseDataUtil.TryParse(js, out doc_notification_type);
            }
            break;
            // The target dictionary is keyed by string, unlike most tables here.
            case "doc_player_info":{
                result = BaseDataUtil.TryParse(js, out doc_player_info);
            }
            break;
            case "doc_province":{
                result = BaseDataUtil.TryParse(js, out doc_province);
            }
            break;
            case "doc_quest":{
                result = BaseDataUtil.TryParse(js, out doc_quest);
            }
            break;
            case "doc_rank":{
                result = BaseDataUtil.TryParse(js, out doc_rank);
            }
            break;
            case "doc_research_tree":{
                result = BaseDataUtil.TryParse(js, out doc_research_tree);
            }
            break;
            case "doc_research":{
                result = BaseDataUtil.TryParse(js, out doc_research);
            }
            break;
            case "doc_resource":{
                result = BaseDataUtil.TryParse(js, out doc_resource);
            }
            break;
            // doc_rewards maps strings to strings directly, so no row struct is involved.
            case "doc_rewards":{
                result = BaseDataUtil.TryParse(js, out doc_rewards);
            }
            break;
            case "doc_scroll_type":{
                result = BaseDataUtil.TryParse(js, out doc_scroll_type);
            }
            break;
            case "doc_support_mail_body":{
                result = BaseDataUtil.TryParse(js, out doc_support_mail_body);
            }
            break;
            case "doc_support_mail":{
                result = BaseDataUtil.TryParse(js, out doc_support_mail);
            }
            break;
            case "doc_task":{
                result = BaseDataUtil.TryParse(js, out doc_task);
            }
            break;
            case "doc_tile":{
                result = BaseDataUtil.TryParse(js, out doc_tile);
            }
            break;
            case "doc_tips":{
                result = BaseDataUtil.TryParse(js, out doc_tips);
            }
            break;
            case "doc_title":{
                result = BaseDataUtil.TryParse(js, out doc_title);
            }
            break;
            case "doc_title_desc":{
                result = BaseDataUtil.TryParse(js, out doc_title_desc);
            }
            break;
            case "doc_troop_type":{
                result = BaseDataUtil.TryParse(js, out doc_troop_type);
            }
            break;
            case "doc_troop":{
                result = BaseDataUtil.TryParse(js, out doc_troop);
            }
            break;
            case "doc_vip_quest":{
                result = BaseDataUtil.TryParse(js, out doc_vip_quest);
            }
            break;
            case "doc_world":{
                result = BaseDataUtil.TryParse(js, out doc_world);
            }
            break;
            // Unknown names return false at once. The error log below is skipped, nothing is
            // recorded in m_has_init_set, and the warning above has already been written.
            default:
                return false;
        }
        // Only a successful parse is remembered. A name that failed is looked up in DataManager
        // and parsed again on the next call.
        if(result){
            // Passes the table name with three null arguments back to DataManager once the table's
            // contents are held in the field here. This happens before the name is recorded as
            // loaded.
            DataManager.SetTable(table_name,null,null,null);
            m_has_init_set.Add(table_name);
        }else{
            // A failed parse is logged at error level and the name stays out of m_has_init_set.
            // The field keeps whatever BaseDataUtil.TryParse assigned to its out argument.
            UnityEngine.Debug.LogError("faild : " + table_name);
        }
        return result;
    }


    /// <summary>
    /// Row shape for doc_account, holding a single name string.
    /// </summary>
    public struct Account : BaseData {
        public string name; // 名称

        /// <summary>
        /// Returns false for a null JSON or one that is not a table, and then leaves name
        /// untouched. On a table it reads name and returns true, with no check on the value read.
        /// </summary>
        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the row back as a one-member JSON object under the same key TryParse reads, then
        /// returns that object's text.
        /// </summary>
        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_age. It has the same single-name layout as Account.
    /// </summary>
    public struct Age : BaseData {
        // 时代表
        public string name; // 时代名称

        /// <summary>
        /// Same pattern as Account: null or non-table JSON gives false, and a table gives true
        /// after name is read.
        /// </summary>
        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the string-keyed doc_alliance_gift. Its id is held as a string, read from the
    /// row alongside desc and name.
    /// </summary>
    public struct AllianceGift : BaseData {
        // 联盟捐赠表
        public string desc; // 礼物描述
        public string id; // 礼物ID
        public string name; // 礼物名称

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_alliance_language. It is one of only two row structs that
    /// read an int, the other being Language.
    /// </summary>
    public struct AllianceLanguage : BaseData {
        // 联盟语言表
        public int id; // ID
        public string desc; // 描述
        public string name; // 名称

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                // AsInt converts the id key. Because doc_alliance_language is a List, this id is
                // the only value that distinguishes one row from another.
                id = json["id"].AsInt();
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            // The int id goes back out through AddField, with desc and name written after it.
            json.AddField("id", id);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_alliance_position, holding just a name.
    /// </summary>
    public struct AlliancePosition : BaseData {
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Three text fields read from the keys desc, name and short_desc. DailyQuest, DecorationSeries
    /// and VipQuest use the same layout.
    /// </summary>
    public struct AllianceQuest : BaseData {
        public string desc;
        public string name;
        public string short_desc;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                short_desc = json["short_desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            json.AddField("short_desc", short_desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_bounty: a desc and a name, the same two-string layout used by the
    /// equipment rows further down.
    /// </summary>
    public struct Bounty : BaseData {
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_buff_equip_func, where id is a string.
    /// </summary>
    public struct BuffEquipFunc : BaseData {
        public string desc;
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            // id is written first although TryParse reads desc first. Only the key names tie the
            // two methods together, so reordering these calls does not affect parsing.
            json.AddField("id", id);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Six strings, including all_rewards and reward. They are kept as raw text, and nothing here
    /// splits or interprets their contents.
    /// </summary>
    public struct BuffInfo : BaseData {
        public string all_rewards;
        public string desc;
        public string id;
        public string name;
        public string num_desc;
        public string reward;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                // desc is read before all_rewards, unlike the declaration order. Each key is read
                // independently, so the order does not change the result.
                desc = json["desc"].AsString();
                all_rewards = json["all_rewards"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                num_desc = json["num_desc"].AsString();
                reward = json["reward"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("all_rewards", all_rewards);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            json.AddField("num_desc", num_desc);
            json.AddField("reward", reward);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_building. Like Tile, it carries a level_desc list of strings alongside its
    /// text fields.
    /// </summary>
    public struct Building : BaseData {
        public string building_details; // 建筑详情
        public string desc; // 描述
        /// <summary>
        /// Private, so code outside the struct cannot read it. TryParse still fills it and ToString
        /// still writes it out.
        /// </summary>
        private string id;
        public List<string> level_desc; // 等级描述
        public string name; // 名称
        public string short_desc;
        public string help_info;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                building_details = json["building_details"].AsString();
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                short_desc = json["short_desc"].AsString();
                help_info = json["help_info"].AsString();
                // Parsed after the string fields. When level_desc fails, the method returns false
                // with those fields already filled, and the whole Building row counts as failed.
                if(BaseDataUtil.TryParse(json["level_desc"], out level_desc)){}else{return false;}
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("building_details", building_details);
            json.AddField("desc", desc);
            json.AddField("id", id);
            // The list is turned back into JSON through BaseDataUtil.ToJson, the counterpart of
            // the TryParse used for it above.
            json.AddField("level_desc", BaseDataUtil.ToJson(level_desc));
            json.AddField("name", name);
            json.AddField("short_desc", short_desc);
            json.AddField("help_info", help_info);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_chat, holding character and content strings.
    /// </summary>
    public struct Chat : BaseData {
        public string character;
        public string content;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                character = json["character"].AsString();
                content = json["content"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("character", character);
            json.AddField("content", content);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_daily_quest, with desc, name and short_desc.
    /// </summary>
    public struct DailyQuest : BaseData {
        public string desc;
        public string name;
        public string short_desc;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                short_desc = json["short_desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            json.AddField("short_desc", short_desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_decoration_series. It uses the same three-string layout as DailyQuest.
    /// </summary>
    public struct DecorationSeries : BaseData {
        public string desc;
        public string name;
        public string short_desc;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                short_desc = json["short_desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            json.AddField("short_desc", short_desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_dragon_monster_skill, with desc, a string id and name. DragonSkill below
    /// has the same layout.
    /// </summary>
    public struct DragonMonsterSkill : BaseData {
        public string desc;
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_dragon_skill. It is field-for-field identical to DragonMonsterSkill but is
    /// a separate type, so the two tables cannot be swapped.
    /// </summary>
    public struct DragonSkill : BaseData {
        public string desc;
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_equipment_crystal, holding desc and name.
    /// </summary>
    public struct EquipmentCrystal : BaseData {
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_equipment_material, holding desc and name.
    /// </summary>
    public struct EquipmentMaterial : BaseData {
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_equipment_parts, which is loaded from the table named
    /// doc_equipment_pieces. It reads name before desc.
    /// </summary>
    public struct EquipmentParts : BaseData {
        public string name;
        public string desc;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                desc = json["desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            json.AddField("desc", desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_equipment_soul, holding name and desc.
    /// </summary>
    public struct EquipmentSoul : BaseData {
        public string name;
        public string desc;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                desc = json["desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            json.AddField("desc", desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_equipment_special_crystal, holding desc and name.
    /// </summary>
    public struct EquipmentSpecialCrystal : BaseData {
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_equipment_sub_series, holding desc and name.
    /// </summary>
    public struct EquipmentSubSeries : BaseData {
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_equipment, holding desc and name.
    /// </summary>
    public struct Equipment : BaseData {
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_err_info. Each entry is reached through its int key in that dictionary and
    /// holds one text field.
    /// </summary>
    public struct ErrInfo : BaseData {
        // 错误返回表，根据错误号返回相应信息
        public string info; // 错误信息

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                info = json["info"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("info", info);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_event, holding just a name.
    /// </summary>
    public struct Event : BaseData {
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_fort. Its string id travels inside the row because the list
    /// supplies no key.
    /// </summary>
    public struct Fort : BaseData {
        public string desc;
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_guardian, holding buff_desc and name.
    /// </summary>
    public struct Guardian : BaseData {
        public string buff_desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                buff_desc = json["buff_desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("buff_desc", buff_desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_guider, holding just a name.
    /// </summary>
    public struct Guider : BaseData {
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_help. TryParse passes the whole row JSON, not one key of it, to
    /// BaseDataUtil.TryParse, so the entries of help_content come from the row's own top-level
    /// members.
    /// </summary>
    public struct Help : BaseData {
        public Dictionary<int, HelpContent> help_content; // 攻略内容

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                // A failed inner parse fails the row. help_content then holds whatever the out
                // argument was given.
                if(BaseDataUtil.TryParse(json, out help_content)){}else{return false;}
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            // Wraps the dictionary's JSON in a single member named 0, so this output has one more
            // level than the row that TryParse reads.
            json.AddField("0", BaseDataUtil.ToJson(help_content));
            return json.ToString();
        }

        /// <summary>
        /// One help entry: a list of Content sections from the key content, plus link and name
        /// strings.
        /// </summary>
        public struct HelpContent : BaseData {
            public List<Content> content; // 内容
            public string link; // 链接
            public string name; // 名称

            public bool TryParse(JSONObject json){
                if(json != null && json.IsTable()){
                    // content is parsed first. If it fails, the method returns before link and
                    // name are read.
                    if(BaseDataUtil.TryParse(json["content"], out content)){}else{return false;}
                    link = json["link"].AsString();
                    name = json["name"].AsString();
                    return true;
                }
                return false;
            }

            public override string ToString(){
                var json = new JSONObject(JSONObject.Type.OBJECT);
                // The list goes back out through BaseDataUtil.ToJson under the same key it was
                // read from.
                json.AddField("content", BaseDataUtil.ToJson(content));
                json.AddField("link", link);
                json.AddField("name", name);
                return json.ToString();
            }

            /// <summary>
            /// The innermost level, holding one section's title and text. Its string field content
            /// is a different thing from HelpContent.content, which is the list of these structs.
            /// </summary>
            public struct Content : BaseData {
                public string content; // 内容
                public string title; // 标题

                public bool TryParse(JSONObject json){
                    if(json != null && json.IsTable()){
                        content = json["content"].AsString();
                        title = json["title"].AsString();
                        return true;
                    }
                    return false;
                }

                public override string ToString(){
                    var json = new JSONObject(JSONObject.Type.OBJECT);
                    json.AddField("content", content);
                    json.AddField("title", title);
                    return json.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Row shape for doc_item. chest_desc is read alongside desc and name.
    /// </summary>
    public struct Item : BaseData {
        public string chest_desc;
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                chest_desc = json["chest_desc"].AsString();
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("chest_desc", chest_desc);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_knight, with a string id and a name.
    /// </summary>
    public struct Knight : BaseData {
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_knight_position, with desc, id and name.
    /// </summary>
    public struct KnightPosition : BaseData {
        public string desc;
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_label. It holds one info string, the same layout as ErrInfo.
    /// </summary>
    public struct Label : BaseData {
        public string info;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                info = json["info"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("info", info);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_gem_factory. It collects positional name keys into one list instead of
    /// declaring a field for each.
    /// </summary>
    public struct GemFactory : BaseData {
        public List<string> name_list;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                // A new list is made on each parse, so a struct that is reused does not keep names
                // from an earlier row.
                name_list = new List<string>();
                // Loops once for each key in the row and builds the key from the index, so a row
                // with keys_count 3 reads name0, name1 and name2. The row is expected to hold only
                // keys of that form. Any other key still counts toward keys_count, so the loop
                // asks for one more nameN than the row holds.
                for(int i = 0;i < json.keys_count; ++i)
                {
                    var name = "name" + i.ToString();
                    // Names are appended in index order, so name_list[i] holds the value of the
                    // key namei.
                    name_list.Add(json[name].AsString());
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the keys name0 through nameN-1 from the list positions, mirroring TryParse. It
        /// reads name_list.Count, so it needs a list set by an earlier successful TryParse.
        /// </summary>
        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            for(int i = 0;i < name_list.Count; ++i)
            {
                var name = "name" + i.ToString();
                json.AddField(name, name_list[i]);
            }
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_lang, holding brief and name strings.
    /// </summary>
    public struct Lang : BaseData {
        public string brief;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                brief = json["brief"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("brief", brief);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_language. A text desc is paired with a numeric status.
    /// </summary>
    public struct Language : BaseData {
        public string desc;
        public int status;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                // status is read as an int. It is the only numeric field in this row, and it is
                // written back as a number in ToString.
                status = json["status"].AsInt();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("status", status);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_lord_skill, with desc, a string id and name.
    /// </summary>
    public struct LordSkill : BaseData {
        public string desc;
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_mail, holding character, content and title strings.
    /// </summary>
    public struct Mail : BaseData {
        public string character;
        public string content;
        public string title;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                character = json["character"].AsString();
                content = json["content"].AsString();
                title = json["title"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("character", character);
            json.AddField("content", content);
            json.AddField("title", title);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_march_status, with a string id and a name. MarchType below has the same
    /// layout.
    /// </summary>
    public struct MarchStatus : BaseData {
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_march_type. It has the same fields as MarchStatus but is kept as its own
    /// type.
    /// </summary>
    public struct MarchType : BaseData {
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_more, holding just a name.
    /// </summary>
    public struct More : BaseData {
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_news, holding content and name.
    /// </summary>
    public struct News : BaseData {
        public string content;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                content = json["content"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("content", content);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_notification_type. It holds android and ios variants of one value,
    /// svr_-prefixed android and ios variants, and desc and name. All six are plain strings.
    /// </summary>
    public struct NotificationType : BaseData {
        public string android_music;
        public string desc;
        public string ios_music;
        public string name;
        public string svr_android_music;
        public string svr_ios_music;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                android_music = json["android_music"].AsString();
                desc = json["desc"].AsString();
                ios_music = json["ios_music"].AsString();
                name = json["name"].AsString();
                svr_android_music = json["svr_android_music"].AsString();
                svr_ios_music = json["svr_ios_music"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("android_music", android_music);
            json.AddField("desc", desc);
            json.AddField("ios_music", ios_music);
            json.AddField("name", name);
            json.AddField("svr_android_music", svr_android_music);
            json.AddField("svr_ios_music", svr_ios_music);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the string-keyed doc_player_info, holding just a name.
    /// </summary>
    public struct PlayerInfo : BaseData {
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_province, with a string id and a name.
    /// </summary>
    public struct Province : BaseData {
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_quest. It adds a character string to the desc, name and short_desc layout
    /// used by the other quest rows.
    /// </summary>
    public struct Quest : BaseData {
        public string character; // 人物
        public string desc; // 描述
        public string name; // 任务名称
        public string short_desc; // 简短描述

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                character = json["character"].AsString();
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                short_desc = json["short_desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("character", character);
            json.AddField("desc", desc);
            json.AddField("name", name);
            json.AddField("short_desc", short_desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_rank, with desc, a string id and name.
    /// </summary>
    public struct Rank : BaseData {
        public string desc;
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_research_tree, holding just a name.
    /// </summary>
    public struct ResearchTree : BaseData {
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_research. It has four strings, and its id is carried in the
    /// row.
    /// </summary>
    public struct Research : BaseData {
        public string desc;
        public string id;
        public string name;
        public string short_desc;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                short_desc = json["short_desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            json.AddField("short_desc", short_desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_resource, with a string id and a name.
    /// </summary>
    public struct Resource : BaseData {
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_scroll_type, holding desc and name.
    /// </summary>
    public struct ScrollType : BaseData {
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_support_mail_body, with content, a string id and title.
    /// </summary>
    public struct SupportMailBody : BaseData {
        public string content;
        public string id;
        public string title;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                content = json["content"].AsString();
                id = json["id"].AsString();
                title = json["title"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("content", content);
            json.AddField("id", id);
            json.AddField("title", title);
            return json.ToString();
        }
    }

    /// <summary>
    /// Holds the strings under the keys a0 and a1 of each row, in fields of the same names.
    /// doc_support_mail is a List, so rows keep their order.
    /// </summary>
    public struct SupportMail : BaseData {
        // 客服信件脚本表
        public string a0;
        public string a1;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                a0 = json["a0"].AsString();
                a1 = json["a1"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("a0", a0);
            json.AddField("a1", a1);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_task. With seven text fields it is the widest row here, and each field is
    /// read from the key with its own name.
    /// </summary>
    public struct Task : BaseData {
        public string character;
        public string desc;
        public string finish_desc;
        public string free_desc;
        public string name;
        public string short_desc;
        public string title_desc;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                character = json["character"].AsString();
                desc = json["desc"].AsString();
                finish_desc = json["finish_desc"].AsString();
                free_desc = json["free_desc"].AsString();
                name = json["name"].AsString();
                short_desc = json["short_desc"].AsString();
                title_desc = json["title_desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("character", character);
            json.AddField("desc", desc);
            json.AddField("finish_desc", finish_desc);
            json.AddField("free_desc", free_desc);
            json.AddField("name", name);
            json.AddField("short_desc", short_desc);
            json.AddField("title_desc", title_desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_tile, with a string id, a name and a level_desc list of strings.
    /// </summary>
    public struct Tile : BaseData {
        public string id;
        public List<string> level_desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                id = json["id"].AsString();
                name = json["name"].AsString();
                // level_desc is read last. A failure here returns false after id and name have
                // already been set, so the whole row counts as failed.
                if(BaseDataUtil.TryParse(json["level_desc"], out level_desc)){}else{return false;}
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("id", id);
            json.AddField("name", name);
            json.AddField("level_desc", BaseDataUtil.ToJson(level_desc));
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_tips, holding content and name.
    /// </summary>
    public struct Tips : BaseData {
        public string content;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                content = json["content"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("content", content);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_title_desc, with buff_desc, desc and name. Title below has the same
    /// layout.
    /// </summary>
    public struct TitleDesc : BaseData {
        public string buff_desc;
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                buff_desc = json["buff_desc"].AsString();
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("buff_desc", buff_desc);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_title. It has the same fields as TitleDesc but is a separate type and
    /// table.
    /// </summary>
    public struct Title : BaseData {
        public string buff_desc;
        public string desc;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                buff_desc = json["buff_desc"].AsString();
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("buff_desc", buff_desc);
            json.AddField("desc", desc);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_troop_type, with a string id and a name.
    /// </summary>
    public struct TroopType : BaseData {
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for the List field doc_troop, with desc, a string id and name.
    /// </summary>
    public struct Troop : BaseData {
        public string desc;
        public string id;
        public string name;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                id = json["id"].AsString();
                name = json["name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("id", id);
            json.AddField("name", name);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_vip_quest, with desc, name and short_desc.
    /// </summary>
    public struct VipQuest : BaseData {
        public string desc;
        public string name;
        public string short_desc;

        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                desc = json["desc"].AsString();
                name = json["name"].AsString();
                short_desc = json["short_desc"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("desc", desc);
            json.AddField("name", name);
            json.AddField("short_desc", short_desc);
            return json.ToString();
        }
    }

    /// <summary>
    /// Row shape for doc_world, holding svr_name and throne_name strings.
    /// </summary>
    public struct World : BaseData {
        public string svr_name;
        public string throne_name;

        /// <summary>
        /// Same guard as the other rows: null or non-table JSON returns false, and both keys are
        /// read only from a table.
        /// </summary>
        public bool TryParse(JSONObject json){
            if(json != null && json.IsTable()){
                svr_name = json["svr_name"].AsString();
                throne_name = json["throne_name"].AsString();
                return true;
            }
            return false;
        }

        public override string ToString(){
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("svr_name", svr_name);
            json.AddField("throne_name", throne_name);
            return json.ToString();
        }
    }
}
