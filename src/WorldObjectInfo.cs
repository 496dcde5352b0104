/*
 * An empty class marked Serializable that holds no data.
 */
using System;

[Serializable]
public class WorldObjectInfo 
{
}
