/*
 * Tests LanguageAsset, which downloads per-language bundles for localized widgets, the font and
 * the language table, along with LanguageObject's XML parsing. Downloads are counted from the "WWW
 * GET" lines in the captured output, so a bundle that is reused adds no line. The constructor
 * clears the static updateList, which outlives each test; otherwise labels registered earlier
 * would also receive the font.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalizationTests : ServerTest
{
	readonly LanguageAsset languageAsset;

	public LocalizationTests()
	{
		LanguageAsset.updateList.Clear();
		languageAsset = Load("LanguageAsset").GetComponent<LanguageAsset>();
	}

	int Downloads(string file)
	{
		return output.ToString().Split('\n').Count(l => l.StartsWith("WWW GET") && l.Contains(file));
	}

	/// <summary>
	/// Starts a LanguageAsset coroutine and gives it 0.2 seconds to finish its downloads.
	/// </summary>
	void Run(IEnumerator routine)
	{
		languageAsset.StartCoroutine(routine);
		Player.Run(0.2f);
	}

	[Fact]
	public void LocalizedWidgetsGetTheirBundlesAfterTheLanguageTable()
	{
		// Only a one-entry table is parsed here. A real text for LIMITED_AREA_NO_AREA afterwards
		// shows that loading the widgets also brought in the full language table.
		Language.parserData("<entries><entry name=\"A\">a</entry></entries>");
		UISprite sprite = Load("Widgets/LocalizedSprite").GetComponent<UISprite>();
		UITexture texture = Load("Widgets/LocalizedTexture").GetComponent<UITexture>();
		Player.Run(0.5f);
		Assert.Contains("WWW GET https://cdn.example/Actual/Android/Localize/EN/EN_EN_0.unity3d", output.ToString());
		Assert.NotEqual("LIMITED_AREA_NO_AREA", Language.Get("LIMITED_AREA_NO_AREA"));
		Assert.Contains("ShopTitle", sprite.atlas.spriteNames);
		Assert.Equal("ShopTitle", sprite.spriteName);
		Assert.Equal(Color.white, sprite.color);
		Assert.Equal(new Vector3(2, 2, 2), sprite.transform.localScale);
		Assert.Equal("EN_Banner.unity3d", texture.material.mainTexture.name);
		Assert.Equal(Color.white, texture.color);
	}

	[Fact]
	public void ALoadedBundleIsReusedAndAFailedOneLeavesTheWidget()
	{
		// A second widget of the same kind shares the first one's atlas, and the Shop bundle is
		// downloaded only once.
		UISprite first = Load("Widgets/LocalizedSprite").GetComponent<UISprite>();
		Player.Run(0.5f);
		UISprite second = Load("Widgets/LocalizedSprite").GetComponent<UISprite>();
		Player.Run(0.5f);
		Assert.Same(first.atlas, second.atlas);
		Assert.Equal(1, Downloads("EN_Shop.unity3d"));

		// This widget is registered under a bundle name the server lacks. The failed download
		// leaves its atlas null, and the queue still drains to zero.
		UISprite missing = new GameObject("Missing").AddComponent<UISprite>();
		languageAsset.Add(missing, "Missing", 1);
		Run(languageAsset.DownloadAsset());
		Assert.Contains("Cache version 1 of https://cdn.example/Actual/Android/Localize/EN/EN_Missing.unity3d", output.ToString());
		Assert.Null(missing.atlas);
		Assert.Contains("Number in Queue is : 0", output.ToString().Split('\n').Last(l => l.StartsWith("Number in Queue")));

		// Unload drops the loaded atlases, so the next widget of this kind downloads the bundle
		// again.
		languageAsset.Unload();
		// This uses == rather than Assert.Null, because a destroyed Unity object only compares
		// equal to null through Unity's overloaded operator.
		Assert.True(first.atlas == null);
		Load("Widgets/LocalizedSprite");
		Player.Run(0.5f);
		Assert.Equal(2, Downloads("EN_Shop.unity3d"));
	}

	[Fact]
	public void TheFontIsSetOnEveryRegisteredLabelOnce()
	{
		UILabel[] labels = { new GameObject("A").AddComponent<UILabel>(), new GameObject("B").AddComponent<UILabel>() };
		LanguageAsset.updateList.AddRange(labels);
		// The first DownloadFont sets currentFont on every registered label. A second call reuses
		// that font without another download.
		Run(languageAsset.DownloadFont());
		Assert.All(labels, l => Assert.Same(LanguageAsset.currentFont, l.font));
		Assert.NotNull(LanguageAsset.currentFont);
		Run(languageAsset.DownloadFont());
		Assert.Equal(1, Downloads("EN_Font3.unity3d"));
	}

	[Fact]
	public void TheLanguageTableIsLoadedOnceBetweenTheTwoDownloads()
	{
		Language.parserData("<entries><entry name=\"A\">a</entry></entries>");
		// DownloadLanguageObject loads the table, so DownloadLanguage then finds it loaded and
		// downloads nothing. After the table is replaced again, SetLocalLangueObject brings the
		// entries back without a download.
		Run(languageAsset.DownloadLanguageObject(1));
		Assert.Equal("Agree", Language.Get("DATA_INHERIT_AGREE"));
		Run(languageAsset.DownloadLanguage(0));
		Assert.Equal(0, Downloads("EN_EN_0"));
		Language.parserData("<entries><entry name=\"A\">a</entry></entries>");
		languageAsset.SetLocalLangueObject();
		Assert.Equal("OK", Language.Get("COMMON_BTN_OK"));
	}

	[Fact]
	public void SetXmlReadsTrimmedUnescapedEntriesAndTheLastRepeatWins()
	{
		LanguageObject table = ScriptableObject.CreateInstance<LanguageObject>();
		// Values are trimmed and unescaped once, so &amp;amp; becomes &amp;. Both A entries stay
		// in Keys and Values, and the lookup keeps the later one.
		table.SetXML("<entries><entry name=\"A\">  one &lt;1&gt; </entry><entry name=\"B\">&amp;amp;</entry><entry name=\"A\">two</entry></entries>");
		Assert.Equal(new[] { "A", "B", "A" }, table.Keys);
		Assert.Equal(new[] { "one <1>", "&amp;", "two" }, table.Values);
		Assert.Equal("two", table.GetHashable()["A"]);

		LanguageObject shipped = ScriptableObject.CreateInstance<LanguageObject>();
		shipped.Keys = new System.Collections.Generic.List<string> { "K", "K" };
		shipped.Values = new System.Collections.Generic.List<string> { "first", "last" };
		// GetHashable builds its table once and hands back the same object afterwards, so later
		// edits to Values do not show in it.
		Hashtable built = shipped.GetHashable();
		shipped.Values[1] = "changed";
		Assert.Equal("last", shipped.GetHashable()["K"]);
		Assert.Same(built, shipped.GetHashable());
	}
}
