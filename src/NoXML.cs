using UnityEngine;

public class NoXML
{
    public NoXML()
    {

    }
}
