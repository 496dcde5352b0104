/*
 * Downloads an XML document from a fixed base address plus mXML and passes it to HandleDataLoaded
 * subscribers. Start decides whether to download. It never does once the persisted run-once flag
 * is set and mIsDataLoadedOnlyOnce is on. With mIsDataLoadedOnFisrtStart it downloads only while
 * no download in this process has succeeded and that flag is unset. Otherwise it always downloads.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

[AddComponentMenu("Prisavio/Network/NoLoadData")]
public class NoLoadData : MonoBehaviour
{
    public delegate void OnDataLoaded(XmlDocument inXML);
    public event OnDataLoaded HandleDataLoaded;

    private const string kURL = "http://games.prisavio.example/";
    private const string kRunOnlyOnceKey = "NoLoadData:IsDataLoadedOnlyOnce:HasRun";

    private static string sData;
    private static bool sIsFirstStart = false;

    public bool mIsDebug;
    public bool mIsDataLoadedOnFisrtStart;
    public bool mIsDataLoadedOnlyOnce;
    public string mXML;
    public string mName;

    void Start()
    {
        if(mIsDataLoadedOnlyOnce && NoEncryption.GetBool(kRunOnlyOnceKey))
            return;
        else if(mIsDataLoadedOnFisrtStart && 
                (!sIsFirstStart && 
                !NoEncryption.GetBool(kRunOnlyOnceKey)))
            StartCoroutine(DataDownload(kURL + mXML));
        else if(!mIsDataLoadedOnFisrtStart)
            StartCoroutine(DataDownload(kURL + mXML));
    }

    IEnumerator DataDownload(string inURL)
    {
        WWW www = new WWW(inURL);
        yield return www;

        // A failed request sets no flags and calls no subscriber.
        if(!string.IsNullOrEmpty(www.error))
            yield break;

        XmlDocument xml = new XmlDocument();
        // With a null resolver, LoadXml fetches no external resources.
        xml.XmlResolver = null;
        xml.LoadXml(www.text);

        if(mIsDebug)
            NoDebug.Log(xml.InnerXml);

        if(mIsDataLoadedOnlyOnce && !NoEncryption.GetBool(kRunOnlyOnceKey))
            NoEncryption.SetBool(kRunOnlyOnceKey, true);

        sIsFirstStart = true;

        if(HandleDataLoaded != null)
            HandleDataLoaded(xml);
    }
}
