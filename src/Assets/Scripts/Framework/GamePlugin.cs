/*
 * Keeps one static table from window names to their controller and view types, rebuilt by
 * PluginRegister and read back by name through GetPlugin. Register stores the entry and then,
 * through reflection, calls the controller's public static parameterless Init if it has one, so
 * each controller is set up while the table is being filled. A name must be registered before
 * GetPlugin can find it, and an unknown name yields null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

// The plugins (windows) of the game: each one's name, Ctl and View.
public class GamePlugin
{
    /// <summary>
    /// One registered window; m_view is null where none was given, as for Login_uiwindow, so
    /// readers must allow for it.
    /// </summary>
    public class PluginInfo
    {
        public string m_name;
        public Type m_ctl;
        public Type m_view;
    }

    /// <summary>
    /// Shared by every caller, and emptied and refilled by each PluginRegister call.
    /// </summary>
    private static Dictionary<string, PluginInfo> s_plugins = new Dictionary<string, PluginInfo>();

    public static PluginInfo GetPlugin(string name)
    {
        PluginInfo info;
        // TryGetValue leaves info null for an unknown name, so a missing plugin returns null
        // instead of throwing; a null name still throws ArgumentNullException.
        s_plugins.TryGetValue(name, out info);
        return info;
    }

    private static void Register(string name, Type ctl, Type view)
    {
        PluginInfo info = new PluginInfo();
        info.m_name = name;
        info.m_ctl = ctl;
        info.m_view = view;
        // The indexer replaces an entry already under this name, where Add would throw, so the
        // last registration of a name wins.
        s_plugins[name] = info;

        // Only a public static Init that takes no parameters matches, so any other overload or a
        // private Init is skipped. An exception inside Init comes out wrapped in
        // TargetInvocationException, and since nothing here catches it, it stops PluginRegister
        // before the remaining names.
        MethodInfo init = ctl.GetMethod("Init", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
        if (init != null)
            init.Invoke(null, null);
    }

    public static void PluginRegister()
    {
        // Clearing first makes a repeated call start over, though each controller's Init then runs
        // again.
        s_plugins.Clear();
        Register("Login_uiwindow", typeof(LoginCtl), null);
        Register("Error", typeof(ErrorCtl), typeof(ErrorView));
        // PromptInfo reuses Error's types, so ErrorCtl's Init, if present, runs twice in one pass:
        // once for Error and once here.
        Register("PromptInfo", typeof(ErrorCtl), typeof(ErrorView));
        Register("HeroChangeName", typeof(HeroChangeNameCtl), typeof(HeroChangeNameView));
        Register("IapCard", typeof(IapCardCtl), typeof(IapCardView));
        Register("Consulate", typeof(ConsulateCtl), typeof(ConsulateView));
        Register("CreateBuilding", typeof(CreateBuildingCtl), typeof(CreateBuildingView));
        Register("Research", typeof(ResearchCtl), typeof(ResearchView));
        Register("HelpInfo", typeof(HelpInfoCtl), typeof(HelpInfoView));
        Register("Tip", typeof(TipCtl), typeof(TipView));
        Register("IapDelayPurchase", typeof(IapDelayPurchaseCtl), typeof(IapDelayPurchaseView));
        Register("AllianceThemeEvent", typeof(AllianceThemeEventCtl), typeof(AllianceThemeEventView));
        Register("ThemeEventRankRewards", typeof(ThemeEventRankRewardsCtl), typeof(ThemeEventRankRewardsView));
        Register("ThemeEventScoreDonate", typeof(ThemeEventScoreDonateCtl), typeof(ThemeEventScoreDonateView));
        Register("ThemeEventRewardTip", typeof(ThemeEventRewardTipCtl), typeof(ThemeEventRewardTipView));
        Register("Hero", typeof(HeroCtl), typeof(HeroView));
        Register("HeroUpgrade", typeof(HeroUpgradeCtl), typeof(HeroUpgradeView));
        Register("HeroSettingContact", typeof(HeroSettingContactCtl), typeof(HeroSettingContactView));
        Register("DragonShardBuy", typeof(DragonShardBuyCtl), typeof(DragonShardBuyView));
        Register("DragonSuicidePotionList", typeof(DragonSuicidePotionListCtl), typeof(DragonSuicidePotionListView));
        Register("Iap", typeof(IapCtl), typeof(IapView));
        Register("Cloud", typeof(CloudCtl), typeof(CloudView));
        Register("CombatMode", typeof(CombatModeCtl), typeof(CombatModeView));
        Register("CombatModeChangeName", typeof(CombatModeChangeNameCtl), typeof(CombatModeChangeNameView));
        Register("CombatModeTotalBuff", typeof(CombatModeTotalBuffCtl), typeof(CombatModeTotalBuffView));
        Register("HeroSelectEquip", typeof(HeroSelectEquipCtl), typeof(HeroSelectEquipView));
        Register("Forge", typeof(ForgeCtl), typeof(ForgeView));
        Register("ForgeScrollsForge", typeof(ForgeScrollsForgeCtl), typeof(ForgeScrollsForgeView));
        Register("ForgeScrollsDesign", typeof(ForgeScrollsDesignCtl), typeof(ForgeScrollsDesignView));
        Register("ForgeScrollsDetail", typeof(ForgeScrollsDetailCtl), typeof(ForgeScrollsDetailView));
        Register("ForgeForgingDetails", typeof(ForgeForgingDetailsCtl), typeof(ForgeForgingDetailsView));
        Register("ForgePack", typeof(ForgePackCtl), typeof(ForgePackView));
        Register("ForgeFilter", typeof(ForgeFilterCtl), typeof(ForgeFilterView));
        Register("ForgeMatter", typeof(ForgeMatterCtl), typeof(ForgeMatterView));
        Register("ForgeMatterDetails", typeof(ForgeMatterDetailsCtl), typeof(ForgeMatterDetailsView));
        Register("ForgeOthersEquipBrief", typeof(ForgeOthersEquipBriefCtl), typeof(ForgeOthersEquipBriefView));
        Register("CustomCombineMaterial", typeof(CustomCombineMaterialCtl), typeof(CustomCombineMaterialView));
        Register("ForgeCompose", typeof(ForgeComposeCtl), typeof(ForgeComposeView));
        Register("DragonSkill", typeof(DragonSkillCtl), typeof(DragonSkillView));
        Register("HeroSkillAdd", typeof(HeroSkillAddCtl), typeof(HeroSkillAddView));
        Register("HeroResetSkill", typeof(HeroResetSkillCtl), typeof(HeroResetSkillView));
    }
}
