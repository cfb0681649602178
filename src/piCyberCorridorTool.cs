/*
 * Builds a corridor out of child objects from a run-length encoded string.
 * GenerateCorridorFromSequence clears the children, expands the string and maps each character to
 * a DefinedSegments prefab. It places one chunk per character along z, and the whole sequence
 * repeats repeatCount times. Each chunk is twisted a further angle around z, and an optional end
 * trigger is placed in the last slot. Generation runs only when these public methods are called.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class piCyberCorridorTool : MonoBehaviour
{
    const int ChunkLength = 1;
    public Vector3 scale;
    public List<piCyberCorridorSegment> DefinedSegments;
    public float angle;
    float angleAccumulated = 0;
    public bool addEndRecordingTrigger = false;
    public string CorridorSequence = string.Empty;
    public int repeatCount = 1;
    // Use this for initialization
    void Start()
    {

    }

    public void Clear()
    {
        int ChildCount = this.transform.childCount;

        // DestroyImmediate removes the child at once, so index 0 always refers to the next
        // remaining child. The count is read before the loop starts.
        for (int i = 0; i < ChildCount; i++)
        {
            DestroyImmediate(this.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Expands a digit run into repeats of the character after it: "3a2bc" becomes "aaabbc" and
    /// "12x" gives twelve x's. "0a" drops the a, and digits with no character after them are
    /// discarded.
    /// </summary>
    string GetTranslatedCorridorSequence(string input)
    {
        StringBuilder result = new StringBuilder();
        string numberAccu = string.Empty;
        for(int i=0;i< input.Length; i++)
        {
            if (isInt(input[i]))
            {
                numberAccu += input[i];
            }
            else
            {
                if (string.IsNullOrEmpty(numberAccu))
                {
                    result.Append(input[i]);
                }
                else
                {
                    int number = int.Parse(numberAccu);
                    for(int j=0;j<number;j++)
                    {
                        result.Append(input[i]);
                    }

                    numberAccu = string.Empty;
                }
            }
        }

        return result.ToString();
    }

    bool isInt(char c)
    {
        if (c == '0' || 
            c == '1' || 
            c == '1' || 
            c == '2' || 
            c == '3' || 
            c == '4' || 
            c == '5' || 
            c == '6' || 
            c == '7' || 
            c == '8' || 
            c == '9')
        {
            return true;
        }

        return false;
    }

    public void GenerateCorridorFromSequence()
    {
        Clear();
        int position = 0;
        string translatedSequence = GetTranslatedCorridorSequence(CorridorSequence);
        Debug.Log(translatedSequence);
        // position advances for every character, including those without a prefab, so an unknown
        // character leaves a one-chunk gap.
        for (int j=0; j<repeatCount; j++)
        {
            for(int i=0;i< translatedSequence.Length;i++)
            {
                GameObject PrefabToUse = GetPrefabByChar(translatedSequence[i]);
                if(PrefabToUse != null)
                {
                    AddChunk(position, PrefabToUse);
                }

                position++;
            }
        }

        if (addEndRecordingTrigger)
        {
            // position is one past the last slot here, so subtracting one puts the trigger at the
            // final chunk's z.
            AddEndRecordingTrigger(position-1);
        }
    }

    /// <summary>
    /// Returns the prefab of the first segment whose symbol starts with c. Later duplicates are
    /// ignored, and an unmatched character yields null.
    /// </summary>
    GameObject GetPrefabByChar(char c)
    {
        for(int i=0;i< DefinedSegments.Count;i++)
        {
            if (DefinedSegments[i].symbol[0] == c)
            {
                return DefinedSegments[i].prefab;
            }
        }

        return null;
    }

    void AddChunk(int position, GameObject prefab)
    {
        GameObject instantiatedInstance = GameObject.Instantiate(prefab);
        instantiatedInstance.name = "ChunkPos: " + position;
        instantiatedInstance.transform.parent = transform;
        // With angle 10, successive chunks are rotated by 0, 10, 20 and so on about their local
        // forward axis.
        instantiatedInstance.transform.RotateAroundLocal(Vector3.forward, angleAccumulated);
        instantiatedInstance.transform.localScale = scale;
        // Set in world space after parenting: chunk n sits n * ChunkLength ahead of the tool along
        // z.
        instantiatedInstance.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + position * ChunkLength);
        instantiatedInstance.SetActive(true);
        angleAccumulated += angle;
    }
    void AddEndRecordingTrigger(int position)
    { 
        GameObject instantiatedInstance = new GameObject();
        instantiatedInstance.AddComponent<BoxCollider>().isTrigger = true;
        instantiatedInstance.AddComponent<endTextRecordingTrigger>();
        instantiatedInstance.name = "EndingTrigger: " + position;
        instantiatedInstance.transform.parent = transform;
        instantiatedInstance.transform.localScale = scale;
        instantiatedInstance.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + position * ChunkLength);
        instantiatedInstance.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
