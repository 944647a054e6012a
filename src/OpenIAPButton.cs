using UnityEngine;
using UnityEngine.UI.Extensions;

public class OpenIAPButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OpenIAP()
    {
        // Returns early when the shop screen is already open, so repeated taps do not show it
        // again.
        if (Menu<IAPScreen>.Instance != null && Menu<IAPScreen>.Instance.isActiveAndEnabled)
            return;
        IAPScreen.Show();
        Menu<IAPScreen>.Instance.SetMessage(string.Empty);
    }
}
