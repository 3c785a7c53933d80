/*
 * Declares an empty class with only a public constructor.
 */
using UnityEngine;

public class WJUtil
{
    public WJUtil()
    {
    }
}
