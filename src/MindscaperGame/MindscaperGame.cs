/*
 * Builds a 5 by 5 Mindmap, places five gate triangles inside it, spawns one Tri display object per
 * grid cell and runs a single resolve pass. After that, each frame copies every cell's active
 * state and value onto its display object. Start calls createMap, which allocates triObjects,
 * before the first Update uses it.
 */
using UnityEngine;
using Mindscaper;

namespace MindscaperGame{
    public class MindscaperGame : MonoBehaviour
    {
        Mindmap ms;
        public GameObject tri;
        Triangle[,] tris;
        Tri[,] triObjects;

        // Start is called before the first frame update
        void Start()
        {
            // Border cells are active and the interior is off. The five triangles fill (1,1),
            // (2,1), (1,2), (3,2) and (3,3), which leaves (2,2), (3,1), (1,3) and (2,3) as type
            // -1.
            ms = new Mindmap(5,5, true, false);
            ms.setTriangleAt(new Triangle(1, 3, 1, 2, false));
            ms.setTriangleAt(new Triangle(4, 0, 1, 1, false));
            ms.setTriangleAt(new Triangle(2, 0, 2, 1, false));
            ms.setTriangleAt(new Triangle(3, 1, 3, 3, false));
            ms.setTriangleAt(new Triangle(6, 1, 3, 2, false));
            createMap();
            // Called only once, so the display shows the state after a single pass.
            ms.resolveTriangles();
        }

        // Update is called once per frame
        void Update()
        {
            updateMap();
        }

        /// <summary>
        /// Spawns a Tri for every cell, including the border, which makes 25 for this map. Each one
        /// sits at world position (x, y, 0) taken from its triangle's coordinates.
        /// </summary>
        void createMap(){
            tris = ms.getTriangles();
            triObjects = new Tri[tris.GetLength(0), tris.GetLength(1)];
            for(int i = 0; i < tris.GetLength(0); i++){
                for(int j = 0; j < tris.GetLength(1); j++){
                    GameObject newTri = Instantiate(tri);
                    triObjects[i,j] = newTri.GetComponent<Tri>();
                    newTri.GetComponent<Tri>().setType(tris[i,j].getType());
                    newTri.GetComponent<Tri>().setPosition(tris[i,j].getX(), tris[i,j].getY());
                    Debug.Log("Location of newly created GameObject:"+newTri.transform.position);
                }
            }
        }

        void updateMap(){
            // Fetched again each frame because resolveTriangles replaces the map's array; the
            // array taken in createMap is the one from before the resolve.
            tris = ms.getTriangles();
            for(int i = 0; i < tris.GetLength(0); i++){
                for(int j = 0; j < tris.GetLength(1); j++){
                    triObjects[i,j].setActive(tris[i,j].getActive());
                    triObjects[i,j].setValue(tris[i,j].getValue());
                    triObjects[i,j].adjustName();
                }
            }
        }
    }
}
