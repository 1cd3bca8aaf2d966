using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class playbutton : MonoBehaviour
{
    public Button yourButton;
    // Start is called before the first frame update
    void Start()
    {
        yourButton.GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick()
    {
        // The scene name must match a scene in the build.
        SceneManager.LoadScene("Tutorialpt1");
    }

}
