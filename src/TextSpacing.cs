/*
 * Letter-spacing effect for a UI Text. ModifyMesh splits the text on newlines to find each line's
 * run of vertices in the triangle stream. It then shifts the characters after the first in each
 * line to the right and writes them back to the mesh's quads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//使用文字间隔
[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    /// <summary>
    /// 文字间距
    /// </summary>
    public float _textSpacing = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        int count = vh.currentIndexCount;
        string[] lineTexts = text.text.Split('\n');
        Line[] lines = new Line[lineTexts.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            // Every line except the last counts one extra character for its newline. Each line
            // starts just after the previous one ends.
            if (i == 0)
                lines[i] = new Line(0, lineTexts[i].Length + 1);
            else if (i > 0 && i < lines.Length - 1)
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, lineTexts[i].Length + 1);
            else
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, lineTexts[i].Length);
        }
        for (int j = 0; j < lines.Length; j++)
        {
            UIVertex v = new UIVertex();
            // Starting six vertices in leaves the line's first character where it is.
            for (int i = lines[j].StartVertexIndex + 6; i <= lines[j].EndVertexIndex; i++)
            {
                if (i >= 0 && i < verts.Count)
                {
                    v = verts[i];
                    // Integer division gives the character index: with a spacing of 2, vertex 13
                    // of a line starting at 0 belongs to character 2 and moves by 4.
                    v.position += new Vector3(_textSpacing * ((i - lines[j].StartVertexIndex) / 6), 0);
                    verts[i] = v;
                    // Stream positions 0 to 2 of each six map to quad vertices 0 to 2, and
                    // position 4 maps to vertex 3. Positions 3 and 5 are not written back.
                    if (i % 6 <= 2)
                    {
                        vh.SetUIVertex(v, (i / 6) * 4 + i % 6);
                    }
                    if (i % 6 == 4)
                    {
                        vh.SetUIVertex(v, (i / 6) * 4 + i % 6 - 1);
                    }
                }

            }
        }
    }
}
