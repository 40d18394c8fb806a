/*
 * A legacy Unity network-view hook that writes a vector when sending and reads one when receiving,
 * logging the object's name.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public Test()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        // Both branches must serialize the same types in the same order, or reads misalign.
        if (stream.isWriting)
        {
            Vector3 vPos = Vector3.one;
            stream.Serialize(ref vPos);
            Debug.Log("Writing : " + gameObject.transform.name);
        }
        else
        {
            Vector3 vPos = Vector3.one;
            stream.Serialize(ref vPos);
            Debug.Log("Reading : " + gameObject.transform.name);

        }
    }
}
