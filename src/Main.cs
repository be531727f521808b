/*
 * Unity behaviour that starts the ad bridge in Start and keeps a status string, outputText, which
 * each private handler overwrites; the points handler builds its text from JSON.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    public string outputText = "结果:";
    // Use this for initialization
    void Start()
    {
        QuasatorAdsSDK.init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnGUI()
    {
    }

    private void onAdShow()
    {
        outputText = "显示广告";
    }

    private void onAdFailed()
    {
        outputText = "广告加载失败";
    }

    private void onAdClose()
    {
        outputText = "广告关闭";
    }

    private void onCancel()
    {
        outputText = "取消退出";
    }

    private void onPointsChange(string msg)
    {
        outputText = "积分变化JSON：" + msg;

        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(msg);
        string toast = string.Empty;
        // The cast needs deltaPoints to be a JSON integer; for example -5 gives a spent-5 message,
        // while 0 or more adds only the short prefix.
        int deltaPoints = (int)jsonData["deltaPoints"];
        if (deltaPoints < 0)
        {
            toast += "您已消费" + (-deltaPoints) + "积分,";
        }
        else
        {
            toast += "您";
        }
        outputText = toast + "剩余积分:" + (jsonData["remainPoints"]);
    }
}
