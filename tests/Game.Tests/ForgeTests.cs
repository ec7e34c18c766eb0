/*
 * Exercises the forge on the shared game. On the window side it covers the equipment pack with its
 * tabs, details, resolving, grid unlocking, locked slots and filter, the matter pages and their
 * details, and composing and custom combining. It also calls the models behind them directly with
 * the fixture's equipment 5001 to 5003 and their crystals and materials. Window tests read the
 * host's show output and check requests with Count and LastKeys. Most end with m_game.Close, which
 * sends a close only to windows still open, so a test can name windows that may already be gone.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    [Collection("game")]
    public class ForgeTests
    {
        private readonly GameFixture m_game;

        public ForgeTests(GameFixture game) { m_game = game; }

        /// <summary>
        /// Opens the pack, clicks the item whose server id is in the brackets, and lets the host
        /// run wait 1 so the details are in place. It then returns the window's shown text, and its
        /// callers close ForgePack themselves.
        /// </summary>
        private string OpenEquipDetails(long svr_equip_id)
        {
            m_game.Run("send ForgePack:action_open {}");
            m_game.Run("click ForgePack [" + svr_equip_id + "]equip_pack_item");
            m_game.Run("wait 1");
            return m_game.Run("show ForgePack");
        }

        [Fact]
        public void ForgePackListsTheEquipmentAndResolvesOne()
        {
            m_game.Run("send ForgePack:action_open {}");
            string shown = m_game.Run("show ForgePack");
            Assert.Contains("[5001]equip_pack_item", shown);
            Assert.Contains("name_desc \"Dragon Helm\"", shown);

            // The pack is still open; OpenEquipDetails sends action_open again before clicking the
            // helm.
            shown = OpenEquipDetails(5001);
            Assert.Contains("quality_name_lb \"Rare\"", shown);
            Assert.Contains("info_desc \"A helm hammered from dragon scales.\"", shown);
            Assert.Contains("can_resolve_status", shown);

            m_game.Run("click ForgePack resolve_equip_btn");
            Assert.Contains("content_lb \"Resolve this equipment?\"", m_game.Run("show Error"));
            // Resolving asks first in the Error window, and left_btn confirms; only then is
            // destroy_equip sent with the helm's id as key0.
            m_game.Run("click Error left_btn");
            Assert.Equal("5001,1", LastKeys("destroy_equip")); // 1: a normal equipment
            m_game.Close("ForgePack");
        }

        [Fact]
        public void ForgePackTabsShowTheEquipmentOfAPosition()
        {
            m_game.Run("send ForgePack:action_open {}");
            // Tabs split the pack by position: the helm is listed only under head, and the mail
            // only under chest.
            m_game.Run("click ForgePack head_tab_btn");
            string shown = m_game.Run("show ForgePack");
            Assert.Contains("[5001]equip_pack_item", shown);
            Assert.DoesNotContain("[5002]equip_pack_item", shown);

            m_game.Run("click ForgePack chest_tab_btn");
            shown = m_game.Run("show ForgePack");
            Assert.Contains("[5002]equip_pack_item", shown);
            Assert.DoesNotContain("[5001]equip_pack_item", shown);
            m_game.Run("click ForgePack all_tab_btn");   // the refilled items start as their template
            Assert.Contains("Scale Mail", m_game.Run("show ForgePack"));
            m_game.Close("ForgePack");
        }

        [Fact]
        public void ForgePackUnlocksAGridWithGemsOrAnItem()
        {
            m_game.Run("send ForgePack:action_open {}");
            int before = Count("command=add_equip_grid");
            // Each unlock button sends its own add_equip_grid, so two clicks add two requests
            // while the pack stays open.
            m_game.Run("click ForgePack use_gem_unlock_btn");
            m_game.Run("click ForgePack use_item_unlock_btn");
            Assert.Equal(before + 2, Count("command=add_equip_grid"));
            Assert.True(WindowManager.GetActive("ForgePack"));
            m_game.Close("ForgePack");
        }

        [Fact]
        public void ACrystalInASlotOpensItsDetails()
        {
            OpenEquipDetails(5001);
            // The path goes from slot 0 of the helm, which holds crystal 301, down to the icon
            // inside its move_status.
            m_game.Run("click ForgePack [0]slot_crystal_info/move_status/icon");
            string shown = m_game.Run("show ForgeMatterDetails");
            Assert.Contains("matter_title_desc \"Crystal\"", shown);
            Assert.Contains("name_desc \"Lv.1 301-Fire Crystal-2\"", shown);
            Assert.Contains("quality_desc \"Common\"", shown);
            Assert.Contains("num_desc \"0.3%\"", shown);
            m_game.Run("click ForgeMatterDetails close_btn");
            Assert.False(WindowManager.GetActive("ForgeMatterDetails"));
            m_game.Close("ForgePack");
        }

        [Fact]
        public void ALockedSlotLeadsToItsResearchOrSaysItCannotOpen()
        {
            // the helm's last slot opens with research 102, a normal one not done yet
            string shown = OpenEquipDetails(5001);
            Assert.Contains("unlock_slot_btn", shown);
            m_game.Run("click ForgePack unlock_slot_btn");
            Assert.Contains("content_lb \"Research to open this slot.\"", m_game.Run("show PromptInfo"));
            m_game.Run("click PromptInfo right_btn"); // the academy stands: its research opens
            Assert.True(WindowManager.GetActive("Research"));
            // Close takes several windows, so the Research window opened over the pack is closed
            // along with it.
            m_game.Close("Research", "ForgePack");

            // the mail's opens with research 103, only a facade in its tree
            OpenEquipDetails(5002);
            m_game.Run("click ForgePack unlock_slot_btn");
            // Here the confirm prompt never appears; the Error window says the slot cannot open
            // yet.
            Assert.Contains("content_lb \"This slot opens with a research that cannot be done yet.\"", m_game.Run("show Error"));
            m_game.Close("Error", "ForgePack");
        }

        [Fact]
        public void AServerErrorOnResolvingKeepsTheDetailsPage()
        {
            OpenEquipDetails(5002);
            m_game.Run("click ForgePack resolve_equip_btn");
            // The error is set after the confirm prompt has opened, so it hits the destroy_equip
            // request that left_btn sends.
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click Error left_btn");
            // After the server's error is dismissed, the Scale Mail details must still be on
            // screen with resolving still offered.
            m_game.Close("Error");
            string shown = m_game.Run("show ForgePack");
            Assert.Contains("title \"Scale Mail\"", shown);
            Assert.Contains("can_resolve_status", shown);
            m_game.Close("ForgePack");
        }

        [Fact]
        public void AWornSoulEquipmentCannotBeResolved()
        {
            // 5003 is the soul equipment whose m_can_resolve the model test asserts false, and its
            // details show that state.
            string shown = OpenEquipDetails(5003);
            Assert.Contains("cannot_resolve_status", shown);
            Assert.Contains("soul_status", shown);
            Assert.Contains("name_desc \"Troop Attack\"", shown); // its mystery buff
            m_game.Close("ForgePack");
        }

        [Fact]
        public void ForgeFilterHandsTheChosenAttributesBackToThePack()
        {
            m_game.Run("send ForgePack:action_open {}");
            m_game.Run("click ForgePack filter_btn");
            string shown = m_game.Run("show ForgeFilter");
            Assert.Contains("[2]filter_list_item", shown);
            Assert.Contains("name_desc \"Health\"", shown);

            // select none, then attack only: the mail's health buffs no longer match
            m_game.Run("click ForgeFilter select_all_btn");
            m_game.Run("click ForgeFilter [0]filter_list_item");
            // The filter window's own filter_btn hands the selection back to the pack and closes
            // itself.
            m_game.Run("click ForgeFilter filter_btn");
            Assert.False(WindowManager.GetActive("ForgeFilter"));
            shown = m_game.Run("show ForgePack");
            Assert.Contains("filter_status_desc \"Filter on\"", shown);
            Assert.Contains("[5001]equip_pack_item", shown);
            Assert.DoesNotContain("[5002]equip_pack_item", shown);
            // Tip is closed too if it opened, and need_reset_equip_pack_filter is set back to true
            // before any later test opens the pack.
            m_game.Close("Tip", "ForgePack");
            EquipmentModel.need_reset_equip_pack_filter = true;
        }

        [Fact]
        public void FilterListsKeepWhatHasASelectedAttribute()
        {
            List<FilterItem> fi_list = BuffInfoModel.GetAllFilterItemList();
            Assert.Equal(6, fi_list.Count);
            Assert.True(fi_list.TrueForAll(fi => fi.m_selected));
            // Health is switched off by changing the item and storing it back at index 2, which
            // leaves five attributes selected.
            FilterItem health = fi_list[2];
            health.m_selected = false;
            fi_list[2] = health;

            List<HeroSvrEquipment> equip_list = EquipmentModel.GetEquipPackageList(0);
            // With health off, 5002 drops out, while 5001 and 5003 still carry a selected
            // attribute.
            List<HeroSvrEquipment> filtered = EquipmentModel.FilterSvrEquipBriefList(equip_list, fi_list);
            Assert.Equal(new long[] { 5001, 5003 }, filtered.ConvertAll(e => e.m_svr_equip_id).ToArray());
            // An empty filter list keeps all three pieces.
            Assert.Equal(3, EquipmentModel.FilterSvrEquipBriefList(equip_list, new List<FilterItem>()).Count);

            List<Matter> crystals = MatterModel.GetMatterList(MatterType.Crystal);
            // GetRange(1, 1) filters with only the second attribute, which keeps crystal 301
            // alone. The overload that takes a matter type and a list of ints keeps 401 for 1 and
            // two crystals for 0.
            Assert.Equal(new[] { 301 }, MatterModel.FilterMatterList(crystals, fi_list.GetRange(1, 1)).ConvertAll(m => m.m_id).ToArray());
            Assert.Equal(new[] { 401 }, MatterModel.FilterMatterList(MatterType.Crystal, new List<int> { 1 }).ConvertAll(m => m.m_id).ToArray());
            Assert.Equal(2, MatterModel.FilterMatterList(MatterType.Crystal, new List<int> { 0 }).Count);
        }

        [Fact]
        public void ForgeMatterPagesListTheMattersAndOpenTheirDetails()
        {
            // status picks the page, as the detail titles below show: 3 crystals, 2 materials, 0
            // soul and 1 parts.
            m_game.Run("send ForgeMatter:action_open {\"status\":3}");
            string shown = m_game.Run("show ForgeMatter");
            Assert.Contains("[301]crystal_mat_item", shown);
            Assert.DoesNotContain("[401]crystal_mat_item", shown); // a special crystal
            m_game.Run("click ForgeMatter [301]crystal_mat_item");
            // wait 1 lets the details window finish opening before show reads it.
            m_game.Run("wait 1");
            Assert.Contains("matter_title_desc \"Crystal\"", m_game.Run("show ForgeMatterDetails"));
            m_game.Close("ForgeMatterDetails");

            // Special crystals are listed in their own group, and this button switches the list to
            // it.
            m_game.Run("click ForgeMatter special_crystal_group_btn");
            Assert.Contains("[401]crystal_mat_item", m_game.Run("show ForgeMatter"));

            // Sending action_open again with another status switches the page of the same window.
            m_game.Run("send ForgeMatter:action_open {\"status\":2}");
            m_game.Run("click ForgeMatter [101]material_mat_item");
            m_game.Run("wait 1");
            shown = m_game.Run("show ForgeMatterDetails");
            Assert.Contains("material_title_desc \"Material\"", shown);
            Assert.Contains("desc \"Ore the forge melts into equipment.\"", shown);
            m_game.Close("ForgeMatterDetails");

            m_game.Run("send ForgeMatter:action_open {\"status\":0}");
            m_game.Run("click ForgeMatter [501]soul_part_mat_item");
            shown = m_game.Run("show ForgeMatterDetails");
            Assert.Contains("matter_title_desc \"Soul\"", shown);
            Assert.Contains("num_desc \"10~40\"", shown);
            m_game.Close("ForgeMatterDetails");

            m_game.Run("send ForgeMatter:action_open {\"status\":1}");
            m_game.Run("click ForgeMatter [4401]soul_part_mat_item");
            Assert.Contains("matter_title_desc \"Parts\"", m_game.Run("show ForgeMatterDetails"));
            m_game.Close("ForgeMatterDetails", "ForgeMatter");
        }

        [Fact]
        public void ForgeComposeSendsOnlyWithFourOfAMatter()
        {
            m_game.Run("send ForgeCompose:action_open {}");
            int before = Count("command=compose_matter");
            m_game.Run("click ForgeCompose [0][102]crystal_mat_item"); // 3 owned
            m_game.Run("click ForgeCompose compose_btn");
            // With three owned, compose is refused and no request goes out.
            Assert.Equal(before, Count("command=compose_matter"));

            m_game.Run("click ForgeCompose [0][101]crystal_mat_item");
            m_game.Run("click ForgeCompose compose_btn");
            // The first two keys repeat the clicked item's brackets, 0 and 101. The third is 0 for
            // compose_btn and 1 for compose_all_btn below.
            Assert.Equal("0,101,0", LastKeys("compose_matter"));
            Assert.True(WindowManager.GetActive("ForgeCompose"));

            m_game.Run("click ForgeCompose compose_all_btn");
            Assert.Equal("0,101,1", LastKeys("compose_matter"));

            // an error closes the window
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click ForgeCompose compose_btn");
            Assert.False(WindowManager.GetActive("ForgeCompose"));
            m_game.Close("Error");
        }

        [Fact]
        public void CustomCombineComposesUpToALevelAndReturnsToCompose()
        {
            m_game.Run("send ForgeCompose:action_open {}");
            m_game.Run("click ForgeCompose [0][101]crystal_mat_item");
            m_game.Run("click ForgeCompose can_custom_compose_btn");
            string shown = m_game.Run("show CustomCombineMaterial");
            // These match the model counts for level 2 and level 3 that
            // CombineCountsCarryFourOfALevelUpToTheNext asserts.
            Assert.Contains("desc \"Compose Lv.2 x2\"", shown);
            Assert.Contains("desc \"Compose Lv.3 x1\"", shown);
            Assert.DoesNotContain("[1]combine_item", shown);

            // the button sits two below its item in the window's art
            m_game.Run("click CustomCombineMaterial [3]combine_item/btn_root/combine_btn");
            // The 3 among the keys is the same as the clicked row's bracket.
            Assert.Equal("1,3,1", LastKeys("compose_material_to_level"));
            Assert.False(WindowManager.GetActive("CustomCombineMaterial"));
            // wait 3 covers the delay before ForgeCompose shows again, with the source now the
            // level-2 matter 102.
            m_game.Run("wait 3");
            shown = m_game.Run("show ForgeCompose");
            Assert.Contains("source_mat_desc \"Lv.2 102-Iron Ore-1\"", shown);
            m_game.Close("ForgeCompose");
        }

        [Fact]
        public void CombineCountsCarryFourOfALevelUpToTheNext()
        {
            // 9 of level 1 and 3 of level 2: two of level 2 from the first, then one of level 3
            Dictionary<int, int> counts = MatterModel.GetCanCombineMatterListByType(MatterType.Matter, 1);
            // Traced through: the 9 of level 1 make 2 of level 2 with 8 used and 1 left over.
            // Those 2 and the 3 owned make 5, which gives 1 of level 3 with 1 left over. So levels
            // 2 and 3 are the only keys.
            Assert.Equal(2, counts.Count);
            Assert.Equal(2, counts[2]);
            Assert.Equal(1, counts[3]);
            // 12 is the count over all levels, 9 plus 3, and the highest level owned is 2, held by
            // 102.
            Assert.Equal(12, MatterModel.GetMatterNumByType(MatterType.Matter, 1));
            Assert.Equal(2, MatterModel.GetMatterMaxLevelByType(MatterType.Matter, 1));
            Assert.Equal(102, MatterModel.GetMaxLevelMatterByType(MatterType.Matter, 1).m_id);
            // 101 with nine can combine, while 102 with three cannot.
            Assert.True(MatterModel.GetMatterById(MatterType.Matter, 101).m_can_combine);
            Assert.False(MatterModel.GetMatterById(MatterType.Matter, 102).m_can_combine);
            // An unknown id yields a matter whose m_id is -1 rather than null.
            Assert.Equal(-1, MatterModel.GetMatterById(MatterType.Matter, 999).m_id);
        }

        [Fact]
        public void ServerEquipmentHasFourSlotsAndItsQualitysBuffs()
        {
            HeroSvrEquipment helm = EquipmentModel.GetSvrEquipment(5001);
            // Four slots are listed even though the last one is empty, which shows as m_id -1.
            Assert.Equal(4, helm.m_crystal_list.Count);
            Assert.Equal(301, helm.m_crystal_list[0].m_id);
            Assert.Equal(-1, helm.m_crystal_list[3].m_id);
            Assert.Equal(new[] { 1, 2 }, helm.m_base_buff_list.ConvertAll(b => b.m_id).ToArray()); // quality 3
            Assert.Equal(120, helm.m_buff_list[0].m_min_num);
            Assert.True(helm.m_can_resolve);
            // 102 is the research that ALockedSlotLeadsToItsResearchOrSaysItCannotOpen expects for
            // the helm's last slot.
            Assert.Equal(102, EquipmentModel.GetSpecialSlotResearchIdByPos(helm.m_ge.m_pos, helm.m_ge.m_category));

            HeroSvrEquipment soul = EquipmentModel.GetSvrEquipment(5003);
            Assert.Equal(EquipmentModel.EQUIP_CATEGORY.SOUL, soul.m_ge.m_category);
            Assert.False(soul.m_can_resolve);

            // Unknown equipment comes back with id -1 and fails the validity check.
            Assert.Equal(-1, EquipmentModel.GetSvrEquipment(42).m_svr_equip_id);
            Assert.False(EquipmentModel.CheckSvrEquipValid(42));
            Assert.Equal(3, EquipmentModel.GetUserEquipCount());
            Assert.Equal(8, EquipmentModel.GetPlayerGridLimit());
            Assert.Equal(200, EquipmentModel.GetUnlockGridCostGem());
        }

        [Fact]
        public void ForgeOthersEquipBriefShowsAnotherDragonsEquipment()
        {
            // The brief window takes a HeroSvrEquipment object, which a host send cannot carry, so
            // the Hashtable is broadcast through the fixture.
            Hashtable param = new Hashtable();
            param.Add("dragon_svr_equip", EquipmentModel.GetSvrEquipment(5001));
            Broadcast("ForgeOthersEquipBrief:action_open", param);
            string shown = m_game.Run("show ForgeOthersEquipBrief");
            Assert.Contains("equip_title_desc \"Dragon Helm\"", shown);
            Assert.Contains("quality_icon [equipment_quality_3]", shown);
            m_game.Run("click ForgeOthersEquipBrief close_btn");
            Assert.False(WindowManager.GetActive("ForgeOthersEquipBrief"));
        }
    }
}
