/*
 * Keeps a single Game Center listener across scene loads: if more than one TagGameCenter-tagged
 * object exists on Awake, this component destroys itself instead.
 */
using UnityEngine;

public class ScGameCenterEventListnerMP : MonoBehaviour {

    // Use this for initialization
    void Awake () {

        GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");

        if (objs.Length > 1)
        {
            Debug.Log("Auto object destruction, Game Event Listner");
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(this);
    }
}
