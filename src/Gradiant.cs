/*
 * Tints a UI graphic's mesh with a vertical gradient. It first scans the triangle stream for the
 * lowest and highest vertex y. It then blends each vertex from bottomColor to topColor by its
 * height within that range.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gradiant : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vertexHelper)
    {
        if (!IsActive())
        {
            return;
        }

        List<UIVertex> stream = new List<UIVertex>();
        vertexHelper.GetUIVertexStream(stream);
        if (stream == null || stream.Count < 1)
        {
            Debug.LogError("Stream is null");
            return;
        }

        float bottomY = stream[0].position.y;
        float topY = stream[0].position.y;
        for (int i = 1; i < stream.Count; i++)
        {
            float y = stream[i].position.y;
            if (y > topY)
                topY = y;
            else if (y < bottomY)
                bottomY = y;
        }


        float diff = topY - bottomY;

        UIVertex uiVertex = new UIVertex();
        for (int i = 0; i < vertexHelper.currentVertCount; i++)
        {
            vertexHelper.PopulateUIVertex(ref uiVertex, i);
            // A vertex at bottomY gets bottomColor and one at topY gets topColor: with bottomY 0
            // and topY 100, y 25 gets a quarter-way blend.
            uiVertex.color = Color32.Lerp(this.bottomColor, this.topColor, (uiVertex.position.y - bottomY) / diff);
            vertexHelper.SetUIVertex(uiVertex, i);
        }
    }

}
