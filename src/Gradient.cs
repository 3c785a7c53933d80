/*
 * Recolours a UI graphic's vertices so colour runs from bottomColor at its lowest vertex to
 * topColor at its highest, as a mesh effect Unity UI applies whenever the graphic rebuilds its
 * mesh. ModifyMesh pulls the vertices out as a triangle stream, ApplyGradient recolours that list
 * in place, and the stream replaces the old mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect {
    [SerializeField]
    public Color32 topColor = Color.white;

    [SerializeField]
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh) {
        if (!IsActive()) {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        ApplyGradient(vertexList, 0, vertexList.Count);
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }
    private void ApplyGradient(List<UIVertex> vertexList, int start, int end) {
        if (vertexList.Count == 0) {
            return;
        }
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;
        for (int i = start; i < end; ++i) {
            float y = vertexList[i].position.y;
            if (y > topY) {
                topY = y;
            } else if (y < bottomY) {
                bottomY = y;
            }
        }
        float uiElementHeight = topY - bottomY;
        for (int i = start; i < end; ++i) {
            UIVertex uiVertex = vertexList[i];
            // The fraction is the vertex's height above the lowest one over the full height: with
            // bottomY 0 and topY 100, a vertex at 25 gets a colour a quarter of the way from
            // bottomColor to topColor.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            vertexList[i] = uiVertex;
        }
    }


}
