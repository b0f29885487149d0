/*
 * Spawns copies of sprite under this transform, one every 0.2 to 1 s, until max children exist,
 * and reuses them rather than destroying them. Each frame one child is checked in turn. A drop
 * that has fallen more than 100 units below the bottom edge goes back to 100 above the top, at a
 * random x within weight × screen width, and its Rigidbody velocity is zeroed.
 */
using UnityEngine;

public class UI_RainEffect : MonoBehaviour
{
    public GameObject sprite;
    public float weight = 0.5f;
    public int max = 10;
    int index;
    float time;
    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
        }
        else
        {
            time = Random.Range(0.2f, 1f);
            if (transform.childCount < max)
                ReBorn(Instantiate(sprite, transform));
        }
        if (index < transform.childCount)
        {
            if (transform.GetChild(index).localPosition.y < -Screen.height * 0.5f - 100)
            {
                ReBorn(transform.GetChild(index).gameObject);
            }
            index++;
        }
        else
        {
            index = 0;
        }

    }
    void ReBorn(GameObject drop)
    {
        drop.transform.localPosition = new Vector3((Random.value - 0.5f) * Screen.width * weight, Screen.height * 0.5f + 100f, 0);
        drop.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
