/*
 * Drives the dragon skill windows end to end. Scripted commands sent through the fixture open
 * windows, click widgets and advance time, while Active, Text and Count read back widget state and
 * the requests that reached the test server. Most tests run inside Kept, so each one starts from
 * the same dragon, skill, item and plan tables and leaves no skill window open. The assertions
 * rely on default data with 3 dragon skill points, no monster points, skill 101 open with a
 * maximum of 5, and skill 102 locked behind it. SetNextError fails only the next request, which
 * the tests use to check how each window rolls back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    [Collection("game")]
    public class SkillsTests
    {
        private readonly GameFixture m_game;

        public SkillsTests(GameFixture game) { m_game = game; }

        // runs body, then closes the skill windows and gives the skill trees back whatever the test did to them
        private void Kept(System.Action body)
        {
            // The windows are closed inside the KeepTables call, so this happens before the listed
            // tables are restored.
            KeepTables(() =>
            {
                try
                {
                    body();
                }
                finally
                {
                    // finally makes the closing run even when an assertion in the body throws, so
                    // a failing test does not leave a window open for the next one.
                    m_game.Close("HeroSkillAdd", "HeroResetSkill", "DragonSkill", "HelpInfo", "PromptInfo", "Error");
                    // Some steps land a second after a click, such as the unlock on the next skill
                    // or the close after a failed add, so two seconds are waited out before the
                    // tables go back.
                    m_game.Run("wait 2");
                }
            }, "svr_dragon", "svr_dragon_skill", "svr_dragon_monster_skill", "svr_item", "svr_dragon_plan");
        }

        private static void SetPoints(string dragon_skill, int skill_point, int monster_skill_point)
        {
            // The skill table is replaced whole and maps skill id to points spent: {"101":2} means
            // two points in skill 101 and none elsewhere. The two point counts are then written
            // into svr_dragon as strings.
            DataManager.SetTable("svr_dragon_skill", new JSONObject(dragon_skill), null, null);
            SetField("svr_dragon", "skill_point", skill_point.ToString());
            SetField("svr_dragon", "monster_skill_point", monster_skill_point.ToString());
        }

        [Fact]
        public void DragonSkillShowsTheDragonTreeItsTabsAndHelp()
        {
            Kept(() =>
            {
                m_game.Run("send DragonSkill:action_open {}");
                string shown = m_game.Run("show DragonSkill");
                Assert.Contains("tech_name_desc \"101:Fire Breath\"", shown);
                Assert.Contains("tech_level_desc \"0/5\"", shown);
                Assert.Contains("tech_name_desc \"102:Tail Sweep\"", shown);
                // With the default 3 points, the dragon tab shows them, skill 102 stays locked,
                // and the reset button stays hidden because nothing has been spent.
                Assert.Contains("skill_point_desc \"Skill points: 3\"", shown);
                Assert.True(Active("DragonSkill", "[1]tech_item/lock_status"));
                Assert.False(Active("DragonSkill", "[0]tech_item/lock_status"));
                Assert.False(Active("DragonSkill", "hero_skill_tree_scroll_view/reset_skill_btn"));

                m_game.Run("click DragonSkill monster_skill_tab_btn");
                Assert.True(Active("DragonSkill", "hero_monster_skill_tree_tab"));
                Assert.False(Active("DragonSkill", "hero_skill_tree_tab"));
                Assert.Equal("201:Beast Hunter", Text("DragonSkill", "hero_monster_skill_tree_scroll_view/[0]tech_item/tech_name_desc"));
                // The points label follows the tab: the monster tab shows the monster points (0
                // here), and switching back shows the dragon's 3 again.
                Assert.Equal("Skill points: 0", Text("DragonSkill", "skill_point_desc"));
                m_game.Run("click DragonSkill skill_tab_btn");
                Assert.Equal("Skill points: 3", Text("DragonSkill", "skill_point_desc"));

                m_game.Run("click DragonSkill help_btn");
                Assert.Contains("Skill points", m_game.Run("show HelpInfo"));
                m_game.Run("click HelpInfo close_btn");

                m_game.Run("click DragonSkill skill_tree_back_btn");
                Assert.False(WindowManager.GetActive("DragonSkill"));
            });
        }

        [Fact]
        public void TechItemOpensHeroSkillAddWhosePointButtonsPreviewWithinTheSkill()
        {
            Kept(() =>
            {
                m_game.Run("send DragonSkill:action_open {}");
                m_game.Run("click DragonSkill [0]tech_item");
                string shown = m_game.Run("show HeroSkillAdd");
                Assert.Contains("right_title \"Fire Breath\"", shown);
                Assert.Contains("progress_bar \"0/5\"", shown);
                Assert.Contains("point_desc \"3\"", shown);
                Assert.Contains("max_desc \"50\"", shown);

                // point_add only previews the change. Each click raises the shown level, and the
                // bonus label shows the gain at 10 per point, so two clicks read 2/5 and +20.
                m_game.Run("click HeroSkillAdd point_add");
                m_game.Run("click HeroSkillAdd point_add");
                Assert.Equal("2/5", Text("HeroSkillAdd", "heroskilladd_left/progress_bar"));
                Assert.Equal("+20", Text("HeroSkillAdd", "skill_normal_box/class_lb"));
                Assert.True(Active("HeroSkillAdd", "skill_normal_box/class_lb"));   // hidden while nothing was added
                // The preview stops at the skill's 5/5 even though only 3 points are owned, and
                // seven subtractions likewise stop at 0/5.
                for (int i = 0; i < 5; i++)
                    m_game.Run("click HeroSkillAdd point_add");
                Assert.Equal("5/5", Text("HeroSkillAdd", "heroskilladd_left/progress_bar"));
                for (int i = 0; i < 7; i++)
                    m_game.Run("click HeroSkillAdd point_subtract");
                Assert.Equal("0/5", Text("HeroSkillAdd", "heroskilladd_left/progress_bar"));

                m_game.Run("click HeroSkillAdd help_btn");
                Assert.Contains("Each point raises the skill's bonus.", m_game.Run("show HelpInfo"));
                m_game.Run("click HelpInfo close_btn");
            });
        }

        [Fact]
        public void AddSkillSendsWithoutWaitingAndTheUnlockedSkillOpensASecondLater()
        {
            Kept(() =>
            {
                m_game.Run("send DragonSkill:action_open {}");
                m_game.Run("click DragonSkill [0]tech_item");
                // The request goes out, and both windows update from the local change without an
                // answer: points drop from 3 to 2, the level reads 1/5, and the reset button
                // appears once a point is spent.
                m_game.Run("click HeroSkillAdd add_skill_btn");
                Assert.NotEqual(0, Count("command=set_dragon_skill", "key0=101", "key1=1", "key2=0"));
                Assert.Equal("1/5", Text("HeroSkillAdd", "heroskilladd_left/progress_bar"));
                Assert.Equal("Skill points: 2", Text("DragonSkill", "skill_point_desc"));
                Assert.Equal("1/5", Text("DragonSkill", "[0]tech_item/tech_level_desc"));
                Assert.True(Active("DragonSkill", "hero_skill_tree_scroll_view/reset_skill_btn"));
                // Right after the add, skill 102 still shows its lock; the lock clears and the
                // unlock animation shows only after the one-second wait.
                Assert.True(Active("DragonSkill", "[1]tech_item/lock_status"));

                m_game.Run("wait 1");
                Assert.False(Active("DragonSkill", "[1]tech_item/lock_status"));
                Assert.True(Active("DragonSkill", "[1]tech_item/research_status_root/anim_root"));
            });
        }

        [Fact]
        public void APlansTreeSpendsThePlansPointsThroughThePlanRequest()
        {
            Kept(() =>
            {
                int own_sent = Count("command=set_dragon_skill");
                // Opened with plan_id 1, the tree shows the plan's own levels, here 2/5 for skill
                // 101, instead of the dragon's 0/5.
                m_game.Run("send DragonSkill:action_open {\"plan_id\":1}");
                Assert.Equal("2/5", Text("DragonSkill", "[0]tech_item/tech_level_desc"));
                // a refused point is taken back and the plan's tree redrawn as it was before the click
                m_game.Run("click DragonSkill [0]tech_item");
                Host.GameHost.Server.SetNextError(10001);
                m_game.Run("click HeroSkillAdd add_skill_btn");
                m_game.Run("wait 1");
                // After the refused add and the one-second wait, the level reads 2/5 again, not
                // 3/5.
                Assert.Equal("2/5", Text("DragonSkill", "[0]tech_item/tech_level_desc"));
                m_game.Close("Error");

                m_game.Run("click DragonSkill [0]tech_item");
                m_game.Run("click HeroSkillAdd add_skill_btn");
                // The plan request carries the plan id as key0 and skill 101. The plan's level
                // moves from 2 to 3, while no own-tree request is added and the dragon's consumed
                // points stay 0.
                Assert.NotEqual(0, Count("command=set_dragon_plan_skill", "key0=1", "key1=0", "key2=101", "key3=1", "key4=2"));
                Assert.Equal(own_sent, Count("command=set_dragon_skill"));
                Assert.Equal("3/5", Text("HeroSkillAdd", "heroskilladd_left/progress_bar"));
                Assert.Equal("Skill points: 2", Text("DragonSkill", "skill_point_desc"));
                Assert.Equal(0, HeroSkillModel.GetDragonConsumedSkillPoint());   // the dragon's own tree is untouched
            });
        }

        [Fact]
        public void ResetSkillUsesTheOwnedItemAndRedrawsTheTree()
        {
            Kept(() =>
            {
                // Two points spent in skill 101 make the reset button show, and the default item
                // table holds one reset item, hence "Own: 1".
                SetPoints("{\"101\":2}", 1, 0);
                m_game.Run("send DragonSkill:action_open {}");
                m_game.Run("click DragonSkill hero_skill_tree_scroll_view/reset_skill_btn");
                Assert.Contains("own_num \"Own: 1\"", m_game.Run("show HeroResetSkill"));

                m_game.Run("click HeroResetSkill use_btn");
                // key0=0 goes with using an owned item; the buy path in the next test sends key0=1
                // with the same cost of 50.
                Assert.NotEqual(0, Count("command=reset_dragon_skill", "key0=0", "key1=50", "key2=213"));
                Assert.False(WindowManager.GetActive("HeroResetSkill"));
                // the server's answer holds the tree as its data has it: redrawn, nothing spent
                Assert.Equal("0/5", Text("DragonSkill", "[0]tech_item/tech_level_desc"));
                Assert.False(Active("DragonSkill", "hero_skill_tree_scroll_view/reset_skill_btn"));
            });
        }

        [Fact]
        public void BuyAndResetAsksFirstFromTheSpendingReminderOn()
        {
            Kept(() =>
            {
                // the dragon's reset item costs 50 gems, under the reminder (factor 82: 100): at once
                DataManager.SetTable("svr_item", new JSONObject("{}"), null, null);
                // With the item table emptied there is no reset item, so the window shows its
                // no-item panel with the gem price.
                m_game.Run("send HeroResetSkill:action_open {\"skill_type\":2,\"plan_id\":0}");
                Assert.True(Active("HeroResetSkill", "HeroResetSkill_no_item"));
                Assert.Equal("50", Text("HeroResetSkill", "gem_lb"));
                m_game.Run("click HeroResetSkill buy_use_btn");
                Assert.NotEqual(0, Count("command=reset_dragon_skill", "key0=1", "key1=50", "key2=213"));
                Assert.False(WindowManager.GetActive("PromptInfo"));

                // the monsters' costs 200: the player confirms first
                int sent = Count("command=reset_dragon_monster_skill");
                m_game.Run("send HeroResetSkill:action_open {\"skill_type\":1,\"plan_id\":0}");
                m_game.Run("click HeroResetSkill buy_use_btn");
                // At 200 gems the click sends nothing; the request goes out only after the
                // PromptInfo right button confirms.
                Assert.Equal(sent, Count("command=reset_dragon_monster_skill"));
                Assert.Contains("Spend gems to buy and use this item?", m_game.Run("show PromptInfo"));
                m_game.Run("click PromptInfo right_btn");
                Assert.NotEqual(0, Count("command=reset_dragon_monster_skill", "key0=1", "key1=200", "key2=297"));
                Assert.False(WindowManager.GetActive("HeroResetSkill"));
            });
        }

        [Fact]
        public void ResetOfAPlanGoesToThePlanAndAnErrorKeepsTheWindowOpen()
        {
            Kept(() =>
            {
                m_game.Run("send HeroResetSkill:action_open {\"skill_type\":2,\"plan_id\":2}");
                Host.GameHost.Server.SetNextError(10001);
                m_game.Run("click HeroResetSkill use_btn");
                // A window opened for plan 2 sends the plan reset with 2 as key0, and the error
                // leaves the reset window open beside the Error window.
                Assert.NotEqual(0, Count("command=reset_dragon_plan_skill", "key0=2", "key1=0", "key2=0", "key3=213"));
                Assert.True(WindowManager.GetActive("HeroResetSkill"));
                Assert.True(WindowManager.GetActive("Error"));
            });
        }

        [Fact]
        public void AResetOpenedWithoutAPlanResetsTheDragonsOwnTree()
        {
            Kept(() =>
            {
                m_game.Run("send HeroResetSkill:action_open {\"skill_type\":2,\"plan_id\":2}");
                m_game.Run("send HeroResetSkill:action_close {}");
                int plan_sent = Count("command=reset_dragon_plan_skill");
                int own_sent = Count("command=reset_dragon_skill");
                // The plan id from the earlier opening is not carried over: without plan_id,
                // exactly one own reset goes out and no plan reset is added.
                m_game.Run("send HeroResetSkill:action_open {\"skill_type\":2}");
                m_game.Run("click HeroResetSkill use_btn");
                Assert.Equal(plan_sent, Count("command=reset_dragon_plan_skill"));
                Assert.Equal(own_sent + 1, Count("command=reset_dragon_skill"));
            });
        }

        [Fact]
        public void AFailedAddPutsTheTableBackClosesHeroSkillAddAndRedrawsTheTree()
        {
            Kept(() =>
            {
                m_game.Run("send DragonSkill:action_open {}");
                m_game.Run("click DragonSkill [0]tech_item");
                Host.GameHost.Server.SetNextError(10001);
                m_game.Run("click HeroSkillAdd add_skill_btn");
                // The error arrives at once, and the skill data is already put back (0 spent, 3
                // remaining) while HeroSkillAdd is still open.
                Assert.True(WindowManager.GetActive("Error"));
                Assert.Equal(0, HeroSkillModel.GetDragonConsumedSkillPoint());
                Assert.Equal(3, UserData.GetDragonRemainPoint());
                Assert.True(WindowManager.GetActive("HeroSkillAdd"));

                // One second later, HeroSkillAdd closes and the tree is redrawn from the restored
                // data.
                m_game.Run("wait 1");
                Assert.False(WindowManager.GetActive("HeroSkillAdd"));
                Assert.Equal("0/5", Text("DragonSkill", "[0]tech_item/tech_level_desc"));
                Assert.Equal("Skill points: 3", Text("DragonSkill", "skill_point_desc"));
                Assert.False(Active("DragonSkill", "hero_skill_tree_scroll_view/reset_skill_btn"));
            });
        }

        [Fact]
        public void HeroSkillAddWithNoSkillChosenStaysClosed()
        {
            m_game.Run("send HeroSkillAdd:action_open {}");
            Assert.False(WindowManager.GetActive("HeroSkillAdd"));
        }

        [Fact]
        public void TheTreeOpensOnTheMonsterTabWhenOnlyMonsterPointsRemain()
        {
            Kept(() =>
            {
                // With zero dragon points and 2 monster points, the window opens on the monster
                // tab and the label shows those 2.
                SetPoints("{}", 0, 2);
                m_game.Run("send DragonSkill:action_open {}");
                Assert.True(Active("DragonSkill", "hero_monster_skill_tree_tab"));
                Assert.Equal("Skill points: 2", Text("DragonSkill", "skill_point_desc"));
                m_game.Run("send DragonSkill:action_close {}");

                SetPoints("{}", 0, 0);  // no points at all: the dragon's
                m_game.Run("send DragonSkill:action_open {}");
                Assert.True(Active("DragonSkill", "hero_skill_tree_tab"));
            });
        }

        [Fact]
        public void UnlockListHoldsTheUpgradedSkillAndThoseNoLongerLocked()
        {
            Kept(() =>
            {
                List<HeroSkillBrief> last = HeroSkillModel.GetDragonSkillBriefList();
                // By default skill 101 has status 0 and skill 102 has status 1, the locked one.
                Assert.Equal(new[] { 0, 1 }, last.ConvertAll(b => b.m_status));

                SetPoints("{\"101\":1}", 2, 0);
                List<HeroSkillBrief> cur = HeroSkillModel.GetDragonSkillBriefList();
                // Comparing the lists from before and after the point in 101 yields the upgraded
                // skill itself plus 102, whose lock that point removed.
                List<HeroSkillBrief> unlock = HeroSkillModel.GetUnlockSkillList(last, cur, 101);
                Assert.Equal(new[] { 101, 102 }, unlock.ConvertAll(b => b.m_id));

                // a second point opens nothing more
                SetPoints("{\"101\":2}", 1, 0);
                Assert.Equal(new[] { 101 }, HeroSkillModel.GetUnlockSkillList(cur, HeroSkillModel.GetDragonSkillBriefList(), 101).ConvertAll(b => b.m_id));
                Assert.Equal(2, HeroSkillModel.GetDragonConsumedSkillPoint());
            });
        }

        [Fact]
        public void SkillsAtTheirTopAreFullAndBuffValuesFollowThePoints()
        {
            Kept(() =>
            {
                SetPoints("{\"101\":5}", 0, 0);
                // At 5 of 5 points the status is 2 and the current bonus is 50. At 10 per point
                // this matches the GetHeroBuffValue checks: 0 points give 0 and 3 give 30.
                HeroSkillBrief brief = HeroSkillModel.GetSkillBrief(101, 0, (int)HeroSkillModel.SkillType.DRAGON, -1);
                Assert.Equal(2, brief.m_status);
                Assert.Equal(50f, brief.m_cur_point_buff_value);
                Assert.Equal(0f, HeroSkillModel.GetHeroBuffValue(101, 0, 2));
                Assert.Equal(30f, HeroSkillModel.GetHeroBuffValue(101, 3, 2));
            });
        }

        [Fact]
        public void ALockedSkillNamesWhatItStillNeeds()
        {
            Kept(() =>
            {
                m_game.Run("send DragonSkill:action_open {}");
                m_game.Run("click DragonSkill [1]tech_item");
                Assert.True(Active("HeroSkillAdd", "skill_unlock_tab"));
                // the need's count and the skill's name, joined by '&' into label 64030
                Assert.Equal("Needs 1 more level of Fire Breath", Text("HeroSkillAdd", "skill_unlock_lb/[0]need_lb/not_have_lb"));
                // Rows beyond the number of needs are hidden, so with a single need row [1] is
                // inactive.
                Assert.False(Active("HeroSkillAdd", "skill_unlock_lb/[1]need_lb"));

                // reopened for a skill with two needs: the second row shows again
                m_game.Run("send HeroSkillAdd:action_close {}");
                // WithTable gives skill 102 two needs only for the inner body. Rows [0] and [1]
                // then show, while row [2] stays hidden.
                WithTable("game_dragon_skill", t => t["102"].SetField("require", new JSONObject("[[{\"type\": 46, \"id\": 101, \"num\": 1}, {\"type\": 45, \"id\": 0, \"num\": 10}]]")), () =>
                {
                    m_game.Run("click DragonSkill [1]tech_item");
                    Assert.True(Active("HeroSkillAdd", "skill_unlock_lb/[0]need_lb"));
                    Assert.True(Active("HeroSkillAdd", "skill_unlock_lb/[1]need_lb"));
                    Assert.False(Active("HeroSkillAdd", "skill_unlock_lb/[2]need_lb"));
                });
            });
        }
    }
}
