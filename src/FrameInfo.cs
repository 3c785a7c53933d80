/*
 * Serializable data classes form a three-level tree: FrameInfo holds FrameType lists, each holding
 * FrameData entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class FrameData
{
	public float scale;
	public float width;
	public float height;
	public int left;
}

[Serializable]
public class FrameType
{
	public List<FrameData> listData;

}


[Serializable]
public class FrameInfo
{
	public List<FrameType> listType;
}
