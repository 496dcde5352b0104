/*
 * Draws a NoLine's points as connected debug segments while mShouldDrawUntilGameOver is set; that
 * flag lives on a single instance made on first use.
 */
using UnityEngine;

public class NoLineDebugDrawer
{
    private static NoLineDebugDrawer sInstance;

    public bool mShouldDrawUntilGameOver = true;

    public static NoLineDebugDrawer Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new NoLineDebugDrawer();
            return sInstance;
        }
    }

    public static void DrawLine(GameObject inGameObject, NoLine inLine, Color inColor)
    {
        if (!Instance.mShouldDrawUntilGameOver)
            return;

        // Starts at 1 to join each point to the previous one; fewer than two points draw nothing.
        for (int i = 1; i < inLine.mPositions.Length; i++)
            Debug.DrawLine(inLine.mPositions[i - 1].mPosition, inLine.mPositions[i].mPosition, inColor);
    }
}
