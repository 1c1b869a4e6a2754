/*
 * Scrolls the first material's texture along one axis at speed units per second, keeping the
 * offset below one in size.
 */
using UnityEngine;

public class NebulaScrollScript : MonoBehaviour
{

    public enum ChangeDirection { horizontal, vertical };

    public ChangeDirection changeDirection;
    Vector2 _offset;
    public float speed;

    // Use this for initialization
    void Start()
    {
        _offset = new Vector2(0, 0);
    }

    // Update is called once per frame
    void Update()
    {



        if (changeDirection == ChangeDirection.horizontal)
        {
            _offset.x -= Time.deltaTime * speed;
        }
        else
        {
            _offset.y -= Time.deltaTime * speed;
        }


        // C# % keeps the sign of the left side, so for example -1.25 % 1 gives -0.25 and the
        // offset never grows without bound.
        _offset.x %= 1f;
        _offset.y %= 1f;

        GetComponent<Renderer>().materials[0].mainTextureOffset = _offset;
    }

}
