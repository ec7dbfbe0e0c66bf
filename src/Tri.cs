/*
 * Draws one grid cell as a flat triangle mesh and switches its material between onMat and offMat
 * to show whether the cell is active. It also labels the cell with its gate name through a
 * TextMesh on its first child. setActive, setOn, setOff and adjustName use the renderer and text
 * fields that Start assigns, so they depend on Start having run.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class Tri : MonoBehaviour
{
    public Material onMat;
    public Material offMat;
    public int rotation;
    public int value;
    Mesh m;
    MeshFilter mf;
    MeshRenderer mr;
    GameObject text;
    TextMesh tf;
    public int type = -1;
    public int xtri = -1;
    public int ytri = -1;
    
    // Start is called before the first frame update
    void Start()
    {
        // GetChild(0) throws unless the object has at least one child. The text is placed at the
        // triangle's origin and anchored at its lower centre.
        GameObject textmeshChild = gameObject.transform.GetChild(0).gameObject;
        textmeshChild.transform.localPosition = new Vector3(0,0,0);
        textmeshChild.AddComponent<TextMesh>();
        tf = textmeshChild.GetComponent<TextMesh>();
        tf.anchor = TextAnchor.LowerCenter;
        tf.alignment = TextAlignment.Center;
        tf.characterSize = .2f;
        mf = GetComponent<MeshFilter>();
        // A new Mesh for each instance, so createTri rewriting it leaves other Tri objects
        // untouched.
        m = new Mesh();
        mf.mesh = m;
        mr = GetComponent<MeshRenderer>();
        createTri();
    }

    public void setPosition(Vector3 pos){
        gameObject.transform.position = pos;
        // The cast truncates toward zero, so 2.7 becomes 2 and -0.5 becomes 0.
        xtri = (int)pos.x;
        ytri = (int)pos.y;
    }

    public void setPosition(int x, int y){
        gameObject.transform.position = new Vector3(x,y,0);
        xtri = x;
        ytri = y;
    }

    public void setOn(){
        mr.material = onMat;
    }

    public void setOff(){
        mr.material = offMat;
    }

    public void setActive(bool active){
        if(active){
            mr.material = onMat;
        }
        else{
            mr.material = offMat;
        }
    }

    public void setType(int type){
        this.type = type;
    }

    public void setValue(int value){
        this.value= value;
    }

    public void createTri(){
        // Apex at (0,1) and base from (-1,0) to (1,0), giving a shape 2 units wide and 1 high. The
        // index order 2, 1, 0 sets the winding, which decides which side faces front.
        Vector3[] verts = new Vector3[3];
        int[] tris = new int[3];
        verts[0] = new Vector3(0,1,0);
        verts[1] = new Vector3(-1,0,0);
        verts[2] = new Vector3(1,0,0);
        tris[0] = 2;
        tris[1] = 1;
        tris[2] = 0;
        m.Clear();
        m.vertices = verts;
        m.triangles = tris;
        m.Optimize();
        m.RecalculateNormals();
    }

    /// <summary>
    /// Types 0 to 5 show only the name, and read (6) adds its accumulated value on a new line. Any
    /// other type, including -1 for buffer and unset cells, shows the fallback text.
    /// </summary>
    public void adjustName(){
        string[] names = {"AND", "OR", "XOR", "NOR", "ACTIVATOR", "INHIBITOR", "READ"};
        switch(type){
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            tf.text = names[type];
            break;
            case 6:
            tf.text = names[type]+"\nVal:"+value;
            break;
            default:
            tf.text = "Unknown triangle type";
            break;
        }
    }
}
