/*
 * Builds scene objects in code: empty objects, materials, renderers, colliders, text labels, touch
 * buttons wired to a method name, the UI camera and placeholder skin textures. Every helper that
 * makes a child goes through Obj, so a child takes its parent's layer when it is created.
 */
using UnityEngine;

namespace Host
{
    /// <summary>Small helpers for putting scene objects together, as a scene file would.</summary>
    static class Build
    {
        /// <summary>
        /// UICamera shifts this into a bit mask, 1 &lt;&lt; 5 = 32, for both what the camera draws
        /// and what it lets touches hit.
        /// </summary>
        public const int UILayer = 5;
        public const int CarLayer = 30;

        public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
        {
            var go = new GameObject(name);
            // worldPositionStays is false, so the position set next is measured from the parent.
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            // The layer is copied only here; moving the object to another parent later keeps the
            // old layer, and an object with no parent keeps the default layer.
            if (parent != null) go.layer = parent.gameObject.layer;
            return go;
        }

        public static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
        {
            return Obj(name, parent, new Vector3(x, y, z));
        }

        public static Material Mat(string name, Color color)
        {
            // Each call makes a new material, so two objects share one only when the same instance
            // is passed to both.
            return new Material((Shader)null) { name = name, color = color };
        }

        public static MeshRenderer Render(GameObject go, Material material)
        {
            var r = go.AddComponent<MeshRenderer>();
            // sharedMaterial refers to the given instance, so recolouring it changes every
            // renderer that was handed the same material.
            r.sharedMaterial = material;
            return r;
        }

        /// <summary>A text shown in the world or the UI.</summary>
        public static TextMesh Label(string name, Transform parent, float x, float y, string text, float z = 0)
        {
            var go = Obj(name, parent, x, y, z);
            // Each label gets its own white material, named after the label.
            Render(go, Mat(name, Color.white));
            var t = go.AddComponent<TextMesh>();
            t.text = text;
            return t;
        }

        public static BoxCollider Box(GameObject go, float width, float height, float depth = 0.2f)
        {
            var c = go.AddComponent<BoxCollider>();
            c.size = new Vector3(width, height, depth);
            return c;
        }

        /// <summary>The game's button: a touch calls method on control. Its label is its text.</summary>
        public static Button Btn(string name, Transform parent, float x, float y, MonoBehaviour control, string method, string text = null, bool sound = true)
        {
            // At z -0.2 the button sits in front of its parent's surface, so the camera at z -10
            // reaches the button first; the 1.6 by 0.8 box is what touches hit.
            var go = Obj(name, parent, x, y, -0.2f);
            Box(go, 1.6f, 0.8f);
            var label = go.AddComponent<TextMesh>();
            // Without a text, the button shows its object name.
            label.text = text ?? name;
            var b = sound ? go.AddComponent<ButtonWithSound>() : go.AddComponent<Button>();
            b.control = control;
            b.methodToCall = method;
            return b;
        }

        /// <summary>The UI's orthographic camera, with the game's single-touch controller.</summary>
        public static Camera UICamera(string name)
        {
            var go = new GameObject(name);
            go.layer = UILayer;
            go.transform.position = new Vector3(0, 0, -10);
            var cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5;
            cam.depth = 10;
            // One mask limits both drawing and mouse events to the UI layer.
            cam.cullingMask = cam.eventMask = 1 << UILayer;
            // The touch controller is given the same camera and the same layer, so it only reacts
            // to objects this camera shows.
            var touch = go.AddComponent<STouchSCamController>();
            touch.cam = cam;
            touch.layerMask = 1 << UILayer;
            return cam;
        }

        public static Texture2D[] Skins(string name)
        {
            var skins = new Texture2D[4];
            // Each texture is 1 by 1 and numbered from 1; for the name "Bullet" they are
            // BulletSkin1 to BulletSkin4.
            for (int i = 0; i < 4; i++) skins[i] = new Texture2D(1, 1) { name = name + "Skin" + (i + 1) };
            return skins;
        }
    }
}
