/*
 * Spawns NumberOfNPC yellow "@" labels, all at the world origin, when the scene starts, so the
 * cost of the two text components can be compared. SpawnType 0 builds each label with a
 * TextMeshPro component. Any other value builds a legacy TextMesh drawn with TheFont, which must
 * then be assigned.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            // Create new TextMesh Pro GameObject.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Example: SpawnType 0 with the default count gives 12 TextMeshPro objects;
                // SpawnType 1 gives 12 TextMesh objects.
                if (SpawnType == 0)
                {
                    GameObject textGO = new GameObject();
                    textGO.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro text = textGO.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject textGO = new GameObject();
                    textGO.transform.position = new Vector3(0, 0, 0);

                    TextMesh text = textGO.AddComponent<TextMesh>();
                    // The renderer gets the font's own material so glyphs draw from that font's
                    // texture; a null TheFont would throw here.
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;

                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }
            }
        }
    }
}
