/*
 * Builds rows of bricks ahead of the player. On enable it sizes bricks from the camera's visible
 * width and creates the starting rows. Each later CreateRow call, such as the one from the bottom
 * trigger, places a new row farther along z. Every row gets two forced gaps plus random extra
 * gaps, and a rolled row type decides brick health.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BrickGenerator : MonoBehaviour
{

    private static BrickGenerator Instance { get; set; }

    public static BrickGenerator GetInstance()
    {
        return Instance == null ? FindObjectOfType<BrickGenerator>() : Instance;
    }

    public GameObject Brick, BrickRow;
    public int InitialTotalRows = 5, TotalItemsInRows = 6;
    public Transform player;
    private int[] healths = new int[]{1,2,3,4,5,10, 15, 20, 30
    };

    private Queue<GameObject> Rows = new Queue<GameObject>();
    private int _rowHealth;
    private float _rowZPos;
    private bool rowFull;
    private float _screenWidth;
    private float _screenHeight;
    private float _blockSize = 0;
    private float _startPointX = 0;
    private bool firstBlock = false;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // The view is treated as centred on the origin, so doubling the corner gives full width
        // and height; a width of 12 with 6 bricks per row makes each brick 2 wide.
        var topRightCorner = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));

        _screenWidth = topRightCorner.x * 2;
        _screenHeight = topRightCorner.y * 2;

        _blockSize = _screenWidth / TotalItemsInRows;
        firstBlock = true;
        for (int i = 0; i < InitialTotalRows; i++)
        {
            CreateRow();
        }
        rowFull = true;
    }

    public void CreateRow()
    {
        // Left edge plus half a brick centres the first slot; width 12 and size 2 give slots at
        // -5, -3 and so on up to 5.
        _startPointX = -_screenWidth / 2 + _blockSize / 2;

        // _rowZPos accumulates across calls: after the first enable the first row sits at screen
        // height plus 9 plus the player's z, and each later row is half a screen height plus one
        // brick further.
        if (firstBlock)
        {
            _rowZPos += _screenHeight + 9 + player.transform.position.z;
            firstBlock = false;
        }
        else
        {
            _rowZPos += _screenHeight / 2 + _blockSize;
        }

        GameObject _row;
        int count = 0;
        int t = 0;
        int h1 = 0;
        int h2 = 0;
        // Loops at least TotalItemsInRows times and until the last pair drawn, kept as the two gaps,
        // is of distinct slots.
        while (count < 1 || t < TotalItemsInRows || h1 == h2)
        {
            h1 = UnityEngine.Random.Range(0, TotalItemsInRows);
            h2 = UnityEngine.Random.Range(0, TotalItemsInRows);
            if (h1 != h2)
            {
                count++;
            }
            t++;
        }
        bool emptyRow = false;
        bool dangerMode = false, tenHealthRow=false;
        int randomPlayerPos = UnityEngine.Random.Range(0, TotalItemsInRows);
        // Types are rolled in order, so a ten-health row needs the empty roll to fail first and a
        // danger row needs both earlier rolls to fail; the later two also need Score above 5 or
        // 10.
        if (UnityEngine.Random.Range(0, 8) == 2)
        {
            emptyRow = true;
        }
        else if (UnityEngine.Random.Range(0, 7) == 2 && GameScripts.GameController.GetInstance().Score>5)
        {
            tenHealthRow = true;
        }
        else if (UnityEngine.Random.Range(0, 5) == 2 && GameScripts.GameController.GetInstance().Score > 10)
        {
            dangerMode = true;
        }

        int tenHealthCount = 0;
        _row = Instantiate(BrickRow, new Vector3(0, 0, _rowZPos), Quaternion.identity);
        for (int i = 0; i < TotalItemsInRows; i++)
        {   

            if (emptyRow)
            {
                continue;
            }
            GameObject brick = Instantiate(Brick);
            brick.transform.parent = _row.transform;
            brick.transform.localPosition = new Vector3(_startPointX, 0, 0);
            brick.transform.localScale = new Vector3(_blockSize, 5, _blockSize);
            if (h1 == i || h2 == i)
            {
                brick.SetActive(false);
            }
            else if (UnityEngine.Random.Range(0, 4) == 1)
            {
                brick.SetActive(false);
            }
            else
            {

                brick.SetActive(true);
                if (dangerMode)
                {
                    brick.GetComponent<Brick>().SetHealth(20);
                    // Setting i past the end stops the loop, so a danger row keeps at most one
                    // active brick and a ten-health row at most two; later slots get no brick at
                    // all.
                    i = TotalItemsInRows;
                }
                else if (tenHealthRow)
                {
                    brick.GetComponent<Brick>().SetHealth(10);
                    if (tenHealthCount > 0)
                    {
                        i = TotalItemsInRows;
                    }
                    tenHealthCount++;
                }
                else
                {
                    // Integer Range excludes its upper bound, so ordinary bricks get 1 to 5
                    // health.
                    brick.GetComponent<Brick>().SetHealth(UnityEngine.Random.Range(1, 6));
                }
            }
            _startPointX += _blockSize;
        }
        _row.SetActive(true);
    }

    private void HandleChild(int prob, int health)
    {
    }
}
