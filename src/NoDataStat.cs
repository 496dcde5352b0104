/*
 * Overrides one stat component's initial value with text from downloaded XML. When
 * mIsInitialOverride is set, Awake finds the NoLoadData by object name and subscribes to its load
 * event. OnDataLoaded then looks up the stat element whose tag attribute equals mTag and writes
 * the text of its first child into the first assigned stat.
 */
using System.Xml;
using UnityEngine;

[AddComponentMenu("Prisavio/Network/NoDataStat")]
public class NoDataStat : MonoBehaviour
{
    public bool mIsInitialOverride;
    public string mNoLoadDataName;
    public string mTag;
    public NoStatBool mBoolStat;
    public NoStatInt mIntStat;
    public NoStatFloat mFloatStat;
    public NoStatString mStringStat;

    void Awake()
    {
        if(mIsInitialOverride)
        {
            GameObject noData = GameObject.Find(mNoLoadDataName);
            // With no object of that name nothing subscribes, and the stat keeps its inspector
            // value.
            if (noData != null)
            {
                NoLoadData noLoadData = noData.GetComponent<NoLoadData>();
                noLoadData.HandleDataLoaded += OnDataLoaded;
            }
        }
    }

    private void OnDataLoaded(XmlDocument inXML)
    {
        if(inXML.SelectSingleNode("/xml/general[@name='NoLoadData']/stat[@tag='" + mTag + "']") == null)
            return;

        // Only one stat is filled, checked in the order bool, int, float, string.
        if(mBoolStat != null)
        {
            XmlNodeList xmlNodeList = inXML.SelectNodes("/xml/general[@name='NoLoadData']/stat[@tag='" + mTag + "']");
            string innerValue = xmlNodeList[0].ChildNodes[0].InnerText;
            // Convert.ToBoolean accepts only true or false text, in any case; other text throws,
            // as int.Parse does in the int branch.
            mBoolStat.mInitialBool = System.Convert.ToBoolean(innerValue);
            NoDebug.Log(Time.time + ": " + "Bool Stat= " + innerValue, "yellow");
        }
        else if(mIntStat != null)
        {
            XmlNodeList xmlNodeList = inXML.SelectNodes("/xml/general[@name='NoLoadData']/stat[@tag='" + mTag + "']");
            mIntStat.mInitialInt = int.Parse(xmlNodeList[0].ChildNodes[0].InnerText);
        }
        else if(mFloatStat != null)
        {
            XmlNodeList xmlNodeList = inXML.SelectNodes("/xml/general[@name='NoLoadData']/stat[@tag='" + mTag + "']");
            string innerValue = xmlNodeList[0].ChildNodes[0].InnerText;
            float floatValue;
            // Text that does not parse leaves the float's initial value unchanged.
            if(float.TryParse(innerValue, out floatValue))
                mFloatStat.mInitialFloat = floatValue;
        }
        else if(mStringStat != null)
        {
            XmlNodeList xmlNodeList = inXML.SelectNodes("/xml/general[@name='NoLoadData']/stat[@tag='" + mTag + "']");
            mStringStat.mInitialString = xmlNodeList[0].ChildNodes[0].InnerText;
        }
    }
}
