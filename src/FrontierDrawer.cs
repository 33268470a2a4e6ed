/*
 * Redraws coloured borders around each realm's territory whenever OnRedrawFrontier fires. Each
 * redraw first destroys the previous border objects. Then, for every realm with at least one tile
 * on the board, it turns the tile indices into grid coordinates, builds one mesh of quads and
 * places it in a child instance of the prefab. Each quad's UVs depend on which neighbouring cells
 * belong to the same realm.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrontierDrawer : MonoBehaviour
{
    [SerializeField] private GameObject frontierMeshPrefab;
    List<GameObject> frontieres = new List<GameObject>();
    SceneController sc
    {
        get
        {
            return GameManager.instance.activeScene;
        }
    }

    void Start()
    {
        GameManager.instance.events.StartListening(JAEvents.OnRedrawFrontier, DrawFrontier);
    }

    private void OnDestroy()
    {
        GameManager.instance.events.StopListening(JAEvents.OnRedrawFrontier, DrawFrontier);
    }

    void DrawFrontier(string unUsed)
    {
        if (frontieres != null)
        {
            for (int i = 0; i < frontieres.Count; i++)
            {
                // A mesh assigned through MeshFilter.mesh is not freed with its GameObject, so it
                // is destroyed explicitly.
                Destroy(frontieres[i].GetComponent<MeshFilter>().mesh);
                Destroy(frontieres[i]);
            }
        }
        frontieres = new List<GameObject>();
        foreach (RealmData realm in GameManager.instance.activeScene.GetComponent<RealmController>().realmsList)
        {
            List<Vector2Int> coordList = new List<Vector2Int>();
            foreach (int id in realm.tiles)
            {
                Vector2Int index = GetCoordFromIndex(id, sc.blocs);
                // (-1000, -1000) is the not-found value from GetCoordFromIndex, and such tiles are
                // skipped.
                if (index != new Vector2Int(-1000, -1000))
                {
                    coordList.Add(index);
                }
            }

            if(coordList.Count >0)
            {
                GameObject frontiere = Instantiate(frontierMeshPrefab, transform);
                // Poireau's colour is the default, so any realm name other than Citrouille or
                // Navet is drawn in it.
                Color c = GameManager.instance.activeScene.data.poireauSelectColor;
                if(realm.realmName == "Citrouille")
                {
                    c = GameManager.instance.activeScene.data.citrouilleSelectColor;
                }
                if (realm.realmName == "Navet")
                {
                    c = GameManager.instance.activeScene.data.radisSelectColor;
                }
                frontiere.GetComponent<MeshFilter>().mesh = CreateMeshFromList(coordList, c);
                frontiere.GetComponent<MeshRenderer>().sortingLayerName = ("frontiere");
                frontieres.Add(frontiere);


                frontiere.transform.Translate(Vector3.back * 0.1f);
            }
        }
    }

    Mesh CreateMeshFromList(List<Vector2Int> coord, Color color)
    {
        List<Vector3> meshVertices = new List<Vector3>();
        List<int> meshTriangles = new List<int>();
        List<Vector2> uv = new List<Vector2>();
        List<Color> colors = new List<Color>() { };
        int cpt = 0;
        for (int i = 0; i < coord.Count; i++)
        {
            Vector2Int c = coord[i];

            // Each cell c becomes a quad with corners c+(-1,-1), c+(0,-1), c and c+(-1,0), mapped
            // to world space by ChangeCoordSystem.
            meshVertices.Add(ChangeCoordSystem(c + new Vector2Int(-1, -1)));
            meshVertices.Add(ChangeCoordSystem(c + new Vector2Int(0, -1)));
            meshVertices.Add(ChangeCoordSystem(c));
            meshVertices.Add(ChangeCoordSystem(c + new Vector2Int(-1, 0)));

            // Each side's UV depends on whether that neighbour is present. An isolated cell spans
            // u from 0.5 to 0 and v from 1 to 0. A right-hand neighbour moves the right u from 0
            // to 0.2.
            float right = coord.Contains(c + Vector2Int.right) ? 0.2f : 0f;
            float left = coord.Contains(c + Vector2Int.left) ? 0.4f : 0.5f;
            float bottom = coord.Contains(c + Vector2Int.down) ? 0.8f : 1f;
            float top = coord.Contains(c + Vector2Int.up) ? 0.2f : 0f;

            uv.Add(new Vector2(left, bottom));
            uv.Add(new Vector2(right, bottom));
            uv.Add(new Vector2(right, top));
            uv.Add(new Vector2(left, top));

            colors.Add(color);
            colors.Add(color);
            colors.Add(color);
            colors.Add(color);

            // Each quad gets two triangles, (0,1,2) and (0,2,3), offset by cpt, which advances
            // four vertices per cell.
            meshTriangles.Add(cpt);
            meshTriangles.Add(cpt + 1);
            meshTriangles.Add(cpt + 2);
            meshTriangles.Add(cpt);
            meshTriangles.Add(cpt + 2);
            meshTriangles.Add(cpt + 3);

            cpt += 4;
        }

        return new Mesh()
        {
            vertices = meshVertices.ToArray(),
            colors = colors.ToArray(),
            uv = uv.ToArray(),
            triangles = meshTriangles.ToArray()
        };
    }

    Vector3 ChangeCoordSystem(Vector2 v)
    {
        // Uses xOffset and yOffset as the world step of one grid unit, so (2,1) lands at 2*xOffset
        // + yOffset.
        return sc.xOffset * v.x + sc.yOffset * v.y;
    }

    /// <summary>
    /// A linear scan that returns the first board key whose tile has the given index; (-1000,
    /// -1000) means no tile matched.
    /// </summary>
    public static Vector2Int GetCoordFromIndex(int index, Dictionary<Vector2Int, BlocBehaviour> blocs)
    {
        foreach (KeyValuePair<Vector2Int, BlocBehaviour> item in blocs)
        {
            if (item.Value.blocIndex == index)
            {
                return item.Key;
            }
        }
        return new Vector2Int(-1000, -1000);
    }
}
