/*
 * Checks the Play Asset Delivery plug-in three ways: as the asset-bundle library loads it in a
 * running game host, through its provider's bundle filter, and through the pack-name helpers in
 * PADUtil. The first test reads the host's log, and the others call the provider and PADUtil
 * directly.
 */
using TAssetBundle;
using TAssetBundle.Plugin.PlayAssetDelivery;
using UnityEngine;
using Xunit;

// Part 008, the Play Asset Delivery plug-in, as the asset-bundle library loads it.
[Collection("Engine")]
public class PlayAssetDeliveryTests
{
    /// <summary>
    /// A minimal manager, needed only to build the provider, with debug logging off.
    /// </summary>
    private class Manager : IAssetBundleManager
    {
        public bool EnableDebuggingLog => false;
    }

    // The library loads the project's plug-ins as the first scene sets it up.
    [Fact]
    public void ModuleReportsItselfUnavailableSoNoProviderIsUsed()
    {
        using (var game = new GameHost())
        {
            game.Start();
            // Waits for the summary line first, since plug-ins load only as the first scene sets
            // up; the detail lines are then already logged.
            Assert.True(StandIn.RunUntil(() => game.Logged("[TAssetBundle] plug-ins: "), 300));
            Assert.True(game.Logged("[TAssetBundle] plugin module AssetBundleProviderPluginModule is not available"));
            Assert.True(game.Logged("[TAssetBundle] plug-ins: PlayAssetDelivery; asset bundle providers from them: 0"));
        }
    }

    [Fact]
    public void ProviderTakesOnlyBundlesWithADeliveryType()
    {
        var provider = new PADAssetBundleProvider(ScriptableObject.CreateInstance<PlayAssetDelivery>(), new Manager());
        var info = new AssetBundleRuntimeInfo { AssetBundleName = "ui/icons/main", HashString = "abc" };
        // A bundle with no deliveryType entry is refused, and so is "0"; "2" is accepted.
        Assert.False(provider.IsSupported(info));
        info.CustomData["deliveryType"] = "0";
        Assert.False(provider.IsSupported(info));
        info.CustomData["deliveryType"] = "2";
        Assert.True(provider.IsSupported(info));
        // Even a supported bundle reports not cached and loads as null here.
        Assert.False(provider.IsCached(info).Result);
        Assert.Null(provider.LoadAssetBundle(new InnerOperations(), info).Result);
    }

    [Fact]
    public void PackNamesAreGeneratedSanitizedAndValidated()
    {
        // "9my--pack!" loses its leading digit and punctuation, and its dashes become one
        // underscore; "" and "123_" fall back to "asset_pack".
        Assert.Equal("my_pack", PADUtil.SanitizeAssetPackName("9my--pack!"));
        Assert.Equal("asset_pack", PADUtil.SanitizeAssetPackName(""));
        Assert.Equal("asset_pack", PADUtil.SanitizeAssetPackName("123_"));
        Assert.True(PADUtil.IsValidAssetPackName("icons_1a2b"));
        Assert.False(PADUtil.IsValidAssetPackName("1icons"));

        // Bundles in one folder share a pack; the same last folder elsewhere gets another name.
        string pack = PADUtil.GenerateAssetPackName("ui/icons/main");
        Assert.StartsWith("icons_", pack);
        Assert.Equal(pack, PADUtil.GenerateAssetPackName("ui/icons/other"));
        Assert.NotEqual(pack, PADUtil.GenerateAssetPackName("game/icons/main"));
        // A bundle with no folder takes its own name, then an underscore.
        Assert.Equal("main_", PADUtil.GenerateAssetPackName("main").Substring(0, 5));

        var info = new AssetBundleRuntimeInfo { AssetBundleName = "ui/icons/main", HashString = "abc" };
        // The asset path is "assetpack/", the bundle's last name segment, "_" and the hash; the
        // file path puts the given folder before it.
        Assert.Equal("assetpack/main_abc", PADUtil.GetBundleAssetPath(info));
        Assert.Equal("/packs/icons/assetpack/main_abc", PADUtil.GetBundleFilePath("/packs/icons", info));
    }
}
