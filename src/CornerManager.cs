/*
 * Shows an item's power in a corner badge. setCorner adds n to the item's ItemManager.m_Power,
 * writes the sum into the CornerText mesh and reparents the badge under the item's Item child at a
 * fixed offset. changePower later rewrites the text and destroys the badge once power is 1 or
 * below.
 */
using UnityEngine;

public class CornerManager : MonoBehaviour
{
    Transform m_transform;

    void Start()
    {
        m_transform = transform;

        m_transform.FindChild("CornerText").GetComponent<MeshRenderer>().sortingOrder
            = GetComponent<SpriteRenderer>().sortingOrder;
    }

    public void setCorner(GameObject m_item, int n)
    {
        int finalNum = n + m_item.GetComponent<ItemManager>().m_Power;
        m_item.GetComponent<ItemManager>().m_Power = finalNum;
        // The transform is cached again here because setCorner can be called before Start has run.
        m_transform = transform;
        Transform m_text = m_transform.FindChild("CornerText");
        m_text.GetComponent<TextMesh>().text = finalNum.ToString();

        Vector3 pos = new Vector3(40, -56, -0.5f);

        // One-digit values use character size 7 and larger values size 5; for example, power 3
        // plus n 8 gives 11, drawn at size 5.
        if (finalNum < 10)
        {
            m_text.GetComponent<TextMesh>().characterSize = 7;
        }
        else
        {
            m_text.GetComponent<TextMesh>().characterSize = 5;
        }
        m_transform.parent = m_item.transform.FindChild("Item");
        m_transform.localPosition = pos;
    }

    public void changePower(int newPower)
    {
        Transform m_text = m_transform.FindChild("CornerText");
        m_text.GetComponent<TextMesh>().text = newPower.ToString();

        if (newPower <= 1)
        {
            Destroy(gameObject);
        }
        else if (newPower < 10)
        {
            m_text.GetComponent<TextMesh>().characterSize = 7;
        }
        else
        {
            m_text.GetComponent<TextMesh>().characterSize = 5;
        }
    }
}
