/*
 * Menu board for the chapter map. It keeps a static handle to the last awakened instance. When
 * setChapters is called, it moves each chapter plane forward or back in depth and plays each
 * unlock animation once.
 */
using UnityEngine;

public class MapBoard : MenuBoard
{
    #region Variables
    public Transform[] planes;
    public static MapBoard Instance;
    #endregion

    #region Monobehaviours
    protected void Awake()
    {
       // Runs the base board setup first, because this Awake hides the base one.
       base.Awake();
       Instance = this;

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region Methods
    public void setChapters()
    {
        DataManager data = GameObject.FindGameObjectWithTag("dataManager").GetComponent<DataManager>();
        // Only indices 1 through 4 are checked, so planes[0] keeps its position.
        for (int i = 1; i < 5; i++)
        {
            if (data.loadGarlic(i * DataConst.CHAPTERS_SIZE) > 0 && data.garlicCount() >= DataConst.garlicGates[i])
            {
                planes[i].position = new Vector3(planes[i].position.x, planes[i].position.y, 4);

                // The saved flag makes the animation play once per unlock; a locked chapter clears
                // the flag so it plays again when unlocked.
                if (!DataManager.Instance.loadCheckAnim(i))
                {
                    Debug.Log("animate!");
                    planes[i].animation.Play();
                    planes[i].GetChild(0).animation.Play();
                    DataManager.Instance.saveCheckAnim(i,true);
                }

            }
            else
            {
                planes[i].position = new Vector3(planes[i].position.x, planes[i].position.y, 6);
                DataManager.Instance.saveCheckAnim(i,false);
            }

        }

    }
    #endregion
}
