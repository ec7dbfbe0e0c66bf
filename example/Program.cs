using UnityEngine;

namespace Example{
    /// <summary>
    /// Plays Unity's part: loads the scene, runs two frames, then prints each drawn cell.
    /// </summary>
    public static class Program{
        /// <summary>
        /// The scene as Unity would load it: the Tri prefab (not live itself) and the game object
        /// that draws the board from it.
        /// </summary>
        public static void LoadScene(){
            GameObject prefab = new GameObject("Tri");
            prefab.AddComponent<MeshFilter>();
            prefab.AddComponent<MeshRenderer>();
            Tri tri = prefab.AddComponent<Tri>();
            tri.onMat = new Material{ name = "On" };
            tri.offMat = new Material{ name = "Off" };
            new GameObject("Label").transform.parent = prefab.transform;
            GameObject game = new GameObject("Game");
            game.AddComponent<MindscaperGame.MindscaperGame>().tri = prefab;
            Scene.Load(game);
        }

        static void Main(){
            LoadScene();
            Scene.RunFrame();
            Scene.RunFrame();
            foreach(Tri cell in Object.FindObjectsOfType<Tri>()){
                string label = cell.gameObject.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text;
                System.Console.WriteLine(cell.gameObject.transform.position+" "+cell.GetComponent<MeshRenderer>().material.name+" "+label.Replace("\n", " "));
            }
        }
    }
}
