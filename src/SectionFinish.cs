/*
 * Adds nothing to Section; it only gives the finish section its own type.
 */
using UnityEngine;

public class SectionFinish : Section 
{
}
