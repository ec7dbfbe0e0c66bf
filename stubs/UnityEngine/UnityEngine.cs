// Stand-in for the Unity engine, which is not rebuilt here: only the members that MindscaperGame,
// Tri and the example call. Scene keeps the live objects and runs frames as Unity's player does;
// nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine{
    public class Object{
        public string name;

        /// <summary>
        /// Copies the object with its components, their field values and its children, live in
        /// the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original){
            GameObject copy = original.Copy();
            Scene.Add(copy);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object{
            return Scene.live.SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object{
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();
        internal GameObject parent;

        public GameObject(string name){
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform{
            get { return GetComponent<Transform>(); }
        }

        public T AddComponent<T>() where T : Component, new(){
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>(){
            return components.OfType<T>().FirstOrDefault();
        }

        internal GameObject Copy(){
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.Select(c => c.CopyTo(copy)).ToList();
            copy.children = children.Select(c => c.Copy()).ToList();
            copy.children.ForEach(c => c.parent = copy);
            return copy;
        }
    }

    public class Component : Object{
        public GameObject gameObject{ get; internal set; }

        public T GetComponent<T>(){
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner){
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component{
    }

    public class MonoBehaviour : Behaviour{
    }

    public class Transform : Component{
        public Vector3 localPosition;

        /// <summary>
        /// World position: a child's follows its parent's.
        /// </summary>
        public Vector3 position{
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent{
            get { return gameObject.parent?.transform; }
            set {
                gameObject.parent = value.gameObject;
                value.gameObject.children.Add(gameObject);
            }
        }

        public Transform GetChild(int index){
            return gameObject.children[index].transform;
        }
    }

    public struct Vector3{
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z){
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b){
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b){
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString(){
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public class Mesh : Object{
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        public void Clear(){
            vertices = new Vector3[0];
            triangles = new int[0];
        }

        // Vertex order and normals only matter to a renderer, and none is rebuilt here.
        public void Optimize(){
        }

        public void RecalculateNormals(){
        }
    }

    public class MeshFilter : Component{
        public Mesh mesh;
    }

    public class MeshRenderer : Component{
        public Material material;
    }

    public class Material : Object{
    }

    public enum TextAnchor{ LowerCenter }

    public enum TextAlignment{ Center }

    public class TextMesh : Component{
        public string text;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public float characterSize;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute{
        public RequireComponent(Type type){
        }
    }

    public static class Debug{
        public static void Log(object message){
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The player's part, which Unity has no script API for: the live objects of the loaded scene,
    /// and frames run over them.
    /// </summary>
    public static class Scene{
        internal static readonly List<GameObject> live = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Load(GameObject root){
            live.Clear();
            started.Clear();
            Add(root);
        }

        internal static void Add(GameObject gameObject){
            live.Add(gameObject);
            gameObject.children.ForEach(Add);
        }

        /// <summary>
        /// Start once on each script before its first Update, scripts made during a Start started in
        /// the same frame, then Update on every script.
        /// </summary>
        public static void RunFrame(){
            List<MonoBehaviour> waiting;
            while((waiting = Scripts().Where(s => !started.Contains(s)).ToList()).Count > 0){
                foreach(MonoBehaviour script in waiting){
                    started.Add(script);
                    Call(script, "Start");
                }
            }
            Scripts().ForEach(s => Call(s, "Update"));
        }

        static List<MonoBehaviour> Scripts(){
            return live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        static void Call(MonoBehaviour script, string method){
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            script.GetType().GetMethod(method, flags, null, Type.EmptyTypes, null)?.Invoke(script, null);
        }
    }
}
