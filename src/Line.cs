/*
 * Records where one line's vertices sit in a shared UIVertex list, by index only, at six vertices
 * per segment. For example, start 12 with length 3 gives 18 vertices, at indices 12 to 29.
 */
using UnityEngine;

/// <summary>
/// 一条线
/// 需要记录线的几个关键位置
/// </summary>
public class Line {
    // 起始点顶点Index
    private int _startVertexIndex;

    // 终止点顶点Index
    private int _endVertexIndex;

    // 占用总顶点数
    private int _vertexCount;

    public Line(int startVertexIndex, int length) {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }

    // 记录线首尾两端位置的下标在UIVertex List中的下标
    // 由于生成的时候是线段，所以一根线段占用6个UIVertex
    // 为了避免传递过程中，UIVertex的Copy，这里使用下标来记录，起始位置
    public int StartVertexIndex {
        get { return _startVertexIndex; }
    }

    public int EndVertexIndex {
        get { return _endVertexIndex; }
    }

    public int VertexCount {
        get { return _vertexCount; }
    }
}
