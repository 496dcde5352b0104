/*
 * Tests for stat components built on bare game objects, driven by the Host fake, which steps
 * frames, pauses, quits and clears the scene between simulated runs. Each stat's fields are set
 * before the first Host.Step, and values are read after it. Saved values go through PlayerPrefs
 * and NoEncryption. Cloud values go through NoCloudStat and NoCloudInterface. NoStatManager finds
 * stats by converted ids. NoLoadData downloads XML from a local HttpListener whose answered paths
 * are recorded for the asserts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using C = NoCloudStat.UpdateConditions;

public class StatTests : TestBase
{
	// A stat with its key (and encryption) set as the inspector would.
	static T S<T>(string inKey, bool inIsEncrypted = false) where T : Component
	{
		// dynamic lets one helper set mKey and mIsEncrypted on any of the stat types without
		// naming a shared base type.
		dynamic aStat = Add<T>(inKey);
		aStat.mKey = inKey;
		aStat.mIsEncrypted = inIsEncrypted;
		return (T)aStat;
	}

	static NoCloudStat Cloud(Component inStat, C inCondition)
	{
		NoCloudStat aCloud = inStat.gameObject.AddComponent<NoCloudStat>();
		aCloud.mUpdateConditions = inCondition;
		return aCloud;
	}

	static object InCloud(string inKey)
	{
		// The first stored value, or null when nothing was ever written, so tests can assert an
		// untouched cloud key as null.
		System.Collections.ArrayList aValues = NoCloudInterface.GetStats(inKey);
		return aValues == null ? null : aValues[0];
	}

	[Fact]
	public void StatStartsFromSavedOrInitialValue()
	{
		// Traced: "a" has a saved 5 that beats its initial 1, "n" has nothing saved so it starts
		// at 3, and the constant stat on the same key "a" ignores the saved 5 and stays at 2.
		PlayerPrefs.SetInt("a", 5);
		NoStatInt aSaved = S<NoStatInt>("a");
		NoStatInt aNew = S<NoStatInt>("n");
		NoStatInt aConstant = S<NoStatInt>("a");
		aSaved.mInitialInt = 1;
		aNew.mInitialInt = 3;
		aConstant.mInitialInt = 2;
		aConstant.mIsConstant = true;
		Host.Step();
		Assert.Equal(new[] { 5, 3, 2 }, new[] { aSaved.Get(), aNew.Get(), aConstant.Get() });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StatSavesAtPauseAndQuitForTheNextRun()
	{
		// Rebuilds the same five keys with the same encryption flags, so after Host.Clear the
		// second call stands for the next run reading what the first one saved.
		Func<dynamic[]> aScene = () => new dynamic[] { S<NoStatInt>("i"), S<NoStatInt>("e", true), S<NoStatFloat>("f", true), S<NoStatBool>("b"), S<NoStatString>("s", true) };
		dynamic[] aStats = aScene();
		Host.Step();
		NoStatInt aInt = aStats[0];
		int aChanged = 0, aSaved = 0;
		aInt.HandleStatChanged += v => aChanged = v;
		aInt.HandleSaveStat += v => aSaved = v;
		// The change handler fires at SetStat, while the save handler and PlayerPrefs get 6 only
		// once the pause arrives.
		aInt.SetStat(6);
		Assert.Equal(6, aChanged);
		Host.Pause(true);
		Assert.Equal(new[] { 6, 6 }, new[] { aSaved, PlayerPrefs.GetInt("i") });

		object[] aValues = { 7, 8, 1.5f, true, "secret" };
		for (int i = 0; i < aStats.Length; i++)
			aStats[i].SetStat((dynamic)aValues[i]);
		Host.Quit();
		// The encrypted string's stored form must not contain the plain text.
		Assert.DoesNotContain("secret", PlayerPrefs.GetString("s"));
		// Only the scene is emptied; the prefs file from this test's constructor stays, so the
		// rebuilt stats load the quit-time values.
		Host.Clear();
		aStats = aScene();
		Host.Step();
		// Boxing each Get result lets one object array hold and compare the mixed types.
		Assert.Equal(aValues, Array.ConvertAll(aStats, aStat => (object)aStat.Get()));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StatIntChangeIfHighIncrementAndLimit()
	{
		NoStatInt aStat = S<NoStatInt>("h");
		aStat.mInitialInt = 5;
		// Traced: 3 is below the initial 5, so nothing changes; 8 raises it, and Increment(2)
		// gives 10. No Host.Step is needed for the stat to read mInitialInt.
		aStat.ChangeIfHigh(3);
		Assert.Equal(5, aStat.Get());
		aStat.ChangeIfHigh(8);
		aStat.Increment(2);
		Assert.Equal(10, aStat.Get());
		aStat.Limit(10, 0);
		Assert.Equal(10, aStat.Get());
		// 10 passes a limit of 10, but 10 is above 9, so the stat is reset to the second argument,
		// 1.
		aStat.Limit(9, 1);
		Assert.Equal(1, aStat.Get());
	}

	[Fact]
	public void StatEncryptionGivesBackWhatWasSet()
	{
		NoEncryption.SetInt("ei", -3);
		NoEncryption.SetFloat("ef", 1.25f);
		NoEncryption.SetString("es", "word");
		NoEncryption.SetBool("eb", true);
		Assert.Equal(new object[] { -3, 1.25f, "word", true }, new object[] { NoEncryption.GetInt("ei"), NoEncryption.GetFloat("ef"), NoEncryption.GetString("es"), NoEncryption.GetBool("eb") });
		// The raw PlayerPrefs string under the key must not be the plain word.
		Assert.DoesNotContain("word", PlayerPrefs.GetString("es"));
		NoEncryption.DeleteKey("ei");
		Assert.False(PlayerPrefs.HasKey("ei"));
		// After DeleteKey the key is gone, and a missing int reads as 0.
		Assert.Equal(0, NoEncryption.GetInt("ei"));
	}

	[Fact]
	public void StatManagerGivesTheStatAndHearsItsChanges()
	{
		PlayerPrefs.SetInt("m1", 4);
		var aHeard = new List<int>();
		int aId = NoStatManager.ConvertId("m1");
		// The handler is registered before any stat exists for the id, yet it still hears the
		// loaded 4 when GetInt creates the stat, and then the 6.
		NoStatManager.SetOnChanged(aId, aHeard.Add);
		NoStatInt aMade = NoStatManager.GetInt(aId);
		Assert.Equal(4, aMade.Get());
		aMade.SetStat(6);
		// A second lookup returns the same instance instead of making another.
		Assert.Same(aMade, NoStatManager.GetInt(aId));
		Assert.Equal(new[] { 4, 6 }, aHeard);

		NoStatInt aScene = S<NoStatInt>("m2");
		// A stat added to the scene is found by the manager even before Host.Step.
		Assert.Same(aScene, NoStatManager.GetInt(NoStatManager.ConvertId("m2")));
		Host.Step();
		NoStatManager.SetOnChanged(NoStatManager.ConvertId("m2"), aHeard.Add);
		aScene.SetStat(9);
		// Index 2, because the list already holds 4 and 6 from the first stat.
		Assert.Equal(9, aHeard[2]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StatCloudTakesObservesAppliesAndWrites()
	{
		// Cloud values are seeded before the stats exist. Traced: the int takes 7 and the bool
		// reads 1 as true, but the float keeps its initial 0.5 although an int 2 sits under its
		// key.
		NoCloudInterface.SaveInt("ci", 7);
		NoCloudInterface.SaveInt("cb", 1);
		NoCloudInterface.SaveInt("cf", 2);
		NoStatInt aInt = S<NoStatInt>("ci");
		NoStatBool aBool = S<NoStatBool>("cb");
		NoStatFloat aFloat = S<NoStatFloat>("cf");
		aFloat.mInitialFloat = 0.5f;
		Cloud(aInt, C.kAlwaysUpdate);
		Cloud(aBool, C.kAlwaysUpdate);
		Cloud(aFloat, C.kAlwaysUpdate);
		Host.Step();
		Assert.Equal(7, aInt.Get());
		Assert.True(aBool.Get());
		Assert.Equal(0.5f, aFloat.Get());
		// The observer list holds the observed key wrapped as "=ci=".
		Assert.Contains("=ci=", NoCloudInterface.Observers);

		// A change pushed from the cloud reaches the stat at once, without a step.
		NoCloudInterface.ChangeFromCloud("ci", 9);
		Assert.Equal(9, aInt.Get());
		NoCloudInterface.ChangeFromCloud("cb", 0);
		Assert.False(aBool.Get());

		aInt.SetStat(3);
		Host.Quit();
		// At quit the int writes 3 and the false bool writes 0.
		Assert.Equal(new object[] { 3, 0 }, new[] { InCloud("ci"), InCloud("cb") });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StatCloudWritesOnlyUnderItsCondition()
	{
		NoStatInt aHigh = S<NoStatInt>("g"), aLow = S<NoStatInt>("l");
		NoStatBool aTrue = S<NoStatBool>("t"), aFalse = S<NoStatBool>("f");
		Cloud(aHigh, C.kGreaterThan);
		Cloud(aLow, C.kLessThan);
		Cloud(aTrue, C.kTrue);
		Cloud(aFalse, C.kFalse);
		Host.Step();
		// A plain SetStat(5) writes nothing, as the null asserts below show. The flagged calls
		// then go down for the greater-than stat (4 < 5) and up for the less-than stat (6 > 5), so
		// those write nothing either.
		aHigh.SetStat(5);
		aLow.SetStat(5);
		aHigh.SetStat(4, true);
		aLow.SetStat(6, true);
		aTrue.value = false;
		aFalse.value = true;
		Assert.Equal(new object[4], new[] { InCloud("g"), InCloud("l"), InCloud("t"), InCloud("f") });
		// Now 6 > 5 and 4 < 5 meet their conditions. The bools write 1 and 0 only when set to the
		// value their condition names.
		aHigh.SetStat(6, true);
		aLow.SetStat(4, true);
		aTrue.value = true;
		aFalse.value = false;
		Assert.Equal(new object[] { 6, 4, 1, 0 }, new[] { InCloud("g"), InCloud("l"), InCloud("t"), InCloud("f") });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StatCloudDeleteButtonDeletesItsKeys()
	{
		// The game manager is what FireGameMessage goes through to reach the button.
		Add<NoGameManager>("Manager");
		NoCloudInterface.SaveInt("x", 1);
		NoCloudInterface.SaveInt("y", 2);
		NoCloudDelete aDelete = Add<NoCloudDelete>("Delete");
		aDelete.mKeys = new[] { "x" };
		aDelete.GetComponent<NoButton>().mMode = NoButton.DisplayMode.kOn;
		Host.Step();
		NoGameManager.sInstance.FireGameMessage();
		// Only the listed key "x" is removed; "y" keeps its 2.
		Assert.Equal(new object[] { null, 2 }, new[] { InCloud("x"), InCloud("y") });
		Assert.Empty(Host.Errors);
	}

	// A server on this machine answering every path with the body (the paths asked are kept), for a fresh run.
	static HttpListener Serve(string inBody, List<string> outPaths)
	{
		// Port 0 makes the OS pick a free port. The TCP listener is stopped straight away so the
		// HttpListener can take that port.
		TcpListener aFree = new TcpListener(IPAddress.Loopback, 0);
		aFree.Start();
		// WebRoot points the code under test at this local server.
		Host.WebRoot = "http://localhost:" + ((IPEndPoint)aFree.LocalEndpoint).Port + "/";
		aFree.Stop();
		HttpListener aListener = new HttpListener();
		aListener.Prefixes.Add(Host.WebRoot);
		aListener.Start();
		// A background loop answers each request with the same body. The path list is locked
		// because the test thread reads it.
		Task.Run(async () =>
		{
			while (aListener.IsListening)
			{
				HttpListenerContext aContext = await aListener.GetContextAsync();
				lock (outPaths) outPaths.Add(aContext.Request.Url.AbsolutePath);
				byte[] aBytes = Encoding.UTF8.GetBytes(inBody);
				aContext.Response.OutputStream.Write(aBytes, 0, aBytes.Length);
				aContext.Response.Close();
			}
		});
		// Sets NoLoadData's private static sIsFirstStart to false through reflection before the
		// test's data components start.
		typeof(NoLoadData).GetField("sIsFirstStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		return aListener;
	}

	static NoLoadData Data(string inXML, Action inOnLoaded = null, bool inIsOnce = false, bool inIsFirst = false)
	{
		NoLoadData aData = Add<NoLoadData>("Data");
		aData.mXML = inXML;
		aData.mIsDataLoadedOnlyOnce = inIsOnce;
		aData.mIsDataLoadedOnFisrtStart = inIsFirst;
		aData.HandleDataLoaded += x => inOnLoaded?.Invoke();
		return aData;
	}

	static void RunUntil(Func<bool> inIsDone)
	{
		// At most 300 steps with a 10 ms sleep, so about three seconds, giving the server thread
		// time. It stops early once done and never fails by itself; the asserts that follow catch
		// a timeout.
		for (int i = 0; i < 300 && !inIsDone(); i++) { Host.Step(); Thread.Sleep(10); }
	}

	[Fact]
	public void StatLoadDataDownloadsAndOverridesInitialValues()
	{
		var aPaths = new List<string>();
		using HttpListener aServer = Serve("<xml><general name=\"NoLoadData\"><stat tag=\"b\">true</stat><stat tag=\"i\">25</stat>" +
			"<stat tag=\"f\">2.5</stat><stat tag=\"s\">hi</stat></general></xml>", aPaths);
		bool aIsLoaded = false;
		Data("d.xml", () => aIsLoaded = true);
		NoStatBool aBool = S<NoStatBool>("b");
		NoStatInt aInt = S<NoStatInt>("i");
		NoStatFloat aFloat = S<NoStatFloat>("f");
		NoStatString aString = S<NoStatString>("s");
		GameObject aHolder = new GameObject("Stats");
		// The holder stays inactive until every NoDataStat has its tag, target stat and data name,
		// then wakes them together.
		aHolder.SetActive(false);
		Func<string, NoDataStat> aOverride = inTag =>
		{
			NoDataStat aDataStat = aHolder.AddComponent<NoDataStat>();
			aDataStat.mIsInitialOverride = true;
			aDataStat.mNoLoadDataName = "Data";
			aDataStat.mTag = inTag;
			return aDataStat;
		};
		aOverride("b").mBoolStat = aBool;
		aOverride("i").mIntStat = aInt;
		aOverride("f").mFloatStat = aFloat;
		aOverride("s").mStringStat = aString;
		aHolder.SetActive(true);
		RunUntil(() => aIsLoaded);
		// Four data stats led to one request for the one file.
		Assert.Equal(new[] { "/d.xml" }, aPaths);
		// The downloaded values land in the initial fields, not only in the current values.
		Assert.Equal(new object[] { true, 25, 2.5f, "hi" }, new object[] { aBool.mInitialBool, aInt.mInitialInt, aFloat.mInitialFloat, aString.mInitialString });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StatLoadDataHonoursLoadOnceAndFirstStart()
	{
		var aPaths = new List<string>();
		using HttpListener aServer = Serve("<xml/>", aPaths);
		int aLoads = 0;
		Data("first.xml", () => aLoads++, inIsFirst: true);
		// Run one: the first-start file loads, so the count is 1.
		RunUntil(() => aLoads == 1);
		Host.Clear();

		Data("first.xml", () => aLoads++, inIsFirst: true);
		Data("once.xml", () => aLoads++, inIsOnce: true);
		// Run two: the first-start file is not fetched again and the load-once file loads, so the
		// count is 2. Quit then Clear ends that run.
		RunUntil(() => aLoads == 2);
		Host.Quit();
		Host.Clear();

		Data("once.xml", () => aLoads++, inIsOnce: true);
		Data("each.xml", () => aLoads++);
		RunUntil(() => aLoads == 3);
		// Run three: load-once stays skipped and only each.xml loads. The short wait and extra
		// step let any late request show up in the path list.
		Thread.Sleep(100);
		Host.Step();
		Assert.Equal(new[] { "/first.xml", "/once.xml", "/each.xml" }, aPaths);
		Assert.Equal(3, aLoads);
		Assert.Empty(Host.Errors);
	}
}
