/*
 * Lays out the list of game records, captures it with a dedicated camera into a JPG under
 * persistentDataPath, and later passes that file to the share window. On CMD_ROOM_SHOW_GAME_RECORD
 * it sizes the row list to at least five rows and grows the background and camera for any extra
 * rows. It then fills each row from GameRecordModel and, after a one-second coroutine delay, works
 * out a screen rectangle from two marker transforms and reads it at the end of a frame.
 * CMD_SHAR_GAME_RECORD posts CMD_SHOW_SHARE_UI with the saved image path; if no file exists, it
 * logs an error and stops. The scale field ties the row count to the camera size, the capture
 * rectangle and the render texture size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class SharGameRecordView:ViewBase
{
    GameRecordModel _model;
    GameObject _goGameRecord;
    GameObject _recordContent;
    GameObject _itemTemple;

    UITexture mainBg;

    Transform topPointTran;
    Transform bottomPointTran;

    /// <summary>
    /// Row instances in display order; row i sits at local y = -110 * i. It is replaced with an
    /// empty list on every LevelInit.
    /// </summary>
    List<GameObject> recordList;

    Camera currentamera;
    /// <summary>
    /// Background height read from the prefab before any resize. AdjustRecordUI measures growth
    /// against it.
    /// </summary>
    float standardHeight=0;//表格初始化高度
    float relativeStanderdHeight=0;//相对高度
    /// <summary>
    /// Capture directory. It is created in LevelInit and checked again before each capture.
    /// </summary>
    string path = Application.persistentDataPath + "/" + "GameRecordPicture" + "/";
    /// <summary>
    /// A single fixed file name, so each capture replaces the last one.
    /// </summary>
    string pictureName = "GameRecordShot"+ ".jpg";

    /// <summary>
    /// Ratio of the grown background height to standardHeight, never below 1. It multiplies the
    /// camera's orthographic size, the capture rectangle and the render texture size.
    /// </summary>
    float scale = 1;//摄像机的缩放比例
    /// <summary>
    /// Minimum row count: AdjustRecordUI never sizes the list below this.
    /// </summary>
    int standardNum = 5;//标准数量

    /// <summary>
    /// Fetches the record model, passes scene levels 1 and 2 to SetSceneLevel, and subscribes to
    /// the show-record and share-record events.
    /// </summary>
    public override void PostInit()
    {
        _model = GetModel<GameRecordModel>();
        List<int> lScene = new List<int>();
        lScene.Add(1);
        lScene.Add(2);
        SetSceneLevel(lScene);
        EventManager.RegisterEvent(Evt.CMD_ROOM_SHOW_GAME_RECORD ,this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
        EventManager.RegisterEvent(Evt.CMD_SHAR_GAME_RECORD, this);
    }

    /// <summary>
    /// Builds the record panel once and leaves it active. The row template is hidden and only
    /// cloned, and the capture camera stays off until a show event turns it on.
    /// </summary>
    protected override void LevelInit()
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        if (_goGameRecord == null)
        {
            GameObject lgNotice = Resources.Load("Prefabs/UI/Room/SharUI") as GameObject;
            _goGameRecord = GameObject.Instantiate(lgNotice) as GameObject;
            _goGameRecord.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _goGameRecord.transform.localScale = Vector3.one;
            _goGameRecord.transform.localRotation = Quaternion.identity;
            _goGameRecord.transform.localPosition = new Vector3(0, 0, 2000);
            _goGameRecord.SetActive(true);
            _recordContent= _goGameRecord.transform.FindChild("content/recordContent").gameObject;
            _itemTemple = _goGameRecord.transform.FindChild("content/itemTemple").gameObject;
            _itemTemple.gameObject.SetActive(false);
            mainBg = _goGameRecord.transform.FindChild("rightBg").GetComponent<UITexture>();
            // Read here, before AdjustRecordUI changes the height, so it stays the base for every
            // later scale.
            standardHeight =mainBg.height;
            currentamera = GameObject.Find("UI Root/SharUICamera").GetComponent<Camera>();
            topPointTran = _goGameRecord.transform.FindChild("topPoint").transform;
            bottomPointTran = _goGameRecord.transform.FindChild("bottomPoint").transform;

            currentamera.gameObject.SetActive(false);
        }

        recordList = new List<GameObject>();
      
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {

            case Evt.CMD_ROOM_SHOW_GAME_RECORD:
                ShowGameRecordPanel();
                break;

            case Evt.CMD_SHAR_GAME_RECORD:
                SharPicture();
                break;
        }
    }

    protected override void LevelQuit()
    {
        base.LevelQuit();
    }

    /// <summary>
    /// Turns on the capture camera, fills the rows, and then starts the delayed capture on the
    /// object returned by Utils.GetMain().
    /// </summary>
    private void ShowGameRecordPanel()
    {
        currentamera.gameObject.SetActive(true);
        if (!_goGameRecord.activeSelf)
        {
            _goGameRecord.SetActive(true);
        }
        InitRecordData();
        Utils.GetMain().StartCoroutine(CaptureRecord());
    }

    /// <summary>
    /// 初始化战绩数据,共享战绩和排行榜
    /// </summary>
    private void InitRecordData()
    {
        // Sizes the list first, so the loop covers at least five rows. Rows beyond the number of
        // records keep their object but hide their playerInfo child, so the layout keeps its fixed
        // height.
        List<GameRecord> gameRecords = _model.GetAllGameRecord();
        //调整UI
        AdjustRecordUI(gameRecords.Count);
        for (int index = 0; index < recordList.Count; index++)
        {
            if (index < gameRecords.Count)
            {
                //根据排名刷新前三名的档次

                bool isNum123 = index < 3 ? true : false;
                UISprite recordIconBg = recordList[index].transform.FindChild("playerInfo/recordIcon").GetComponent<UISprite>();
                recordIconBg.gameObject.SetActive(isNum123);
                UILabel recordNum = recordList[index].transform.FindChild("playerInfo/recordIndex").GetComponent<UILabel>();
                recordNum.gameObject.SetActive(!isNum123);
                UISprite recordIconKuang = recordList[index].transform.FindChild("playerInfo/IconKuang").GetComponent<UISprite>();
                switch (index)
                {
                    case 0:
                        recordIconBg.spriteName = "ico_zhanji_no1";
                        recordIconKuang.spriteName = "head_1gold";


                        break;
                    case 1:
                        recordIconBg.spriteName = "ico_zhanji_no2";
                        recordIconKuang.spriteName = "head_2silver";

                        break;
                    case 2:
                        recordIconBg.spriteName = "ico_zhanji_no3";
                        recordIconKuang.spriteName = "head_3cu";

                        break;
                    default:
                        recordIconBg.gameObject.SetActive(false);
                        recordNum.gameObject.SetActive(true);
                        recordIconKuang.spriteName = "head_me";
                        break;

                }

                // The rank text is set for every row, even though it is hidden for the first
                // three.
                recordNum.text = gameRecords[index].recordIndex.ToString();

                // 昵称头像
                UITexture headTexture = recordList[index].transform.FindChild("playerInfo/Icon").GetComponent<UITexture>();
                AsyncImageDownload.GetInstance().SetAsyncImage(gameRecords[index].headUrl, headTexture);

                recordList[index].transform.FindChild("playerInfo/name").GetComponent<UILabel>().text = gameRecords[index].userName;


                //金币数量
                UILabel winLbl = recordList[index].transform.FindChild("playerInfo/winProfiyVluae").GetComponent<UILabel>();

                UILabel loseLbl = recordList[index].transform.FindChild("playerInfo/loseProfiyVluae").GetComponent<UILabel>();

                //便于区分,根据盈利进行判断
                bool isWiner = gameRecords[index].profiyValue > 0 ? true : false;

                winLbl.gameObject.SetActive(isWiner);

                loseLbl.gameObject.SetActive(!isWiner);

                if (gameRecords[index].profiyValue > 0) //胜利
                {
                    winLbl.text = string.Format("+{0}", Utils.FormatMoneyWithOutMoneyChar(gameRecords[index].profiyValue.ToString()));

                }
                else if (gameRecords[index].profiyValue == 0)
                {
                    loseLbl.text = "0";
                }
                else
                {
                    loseLbl.text = string.Format("-{0}", Utils.FormatMoneyWithOutMoneyChar(gameRecords[index].profiyValue.ToString()));
                }
                recordList[index].transform.FindChild("playerInfo").gameObject.SetActive(true);
                recordList[index].gameObject.SetActive(true);
            }
            else
            {
                recordList[index].transform.FindChild("playerInfo").gameObject.SetActive(false);
            }

        }
    }


 
    /// <summary>
    /// Sets the row count to max(record count, standardNum). For example, 3 records give 5 rows and
    /// 8 records give 8. Growing clones the template at y = -110 * index; shrinking destroys the
    /// rows at the end and removes them from the list.
    /// </summary>
    private void AdjustRecordUI(int realyNum)
    {
        int currntNum = recordList.Count;
        realyNum = realyNum >= standardNum ? realyNum : standardNum;

        if (realyNum > currntNum)
        {
            for (int index = currntNum; index < realyNum; index++)
            {
                GameObject itemTemp = GameObject.Instantiate(_itemTemple) as GameObject;
                itemTemp.transform.parent = _recordContent.transform;
                itemTemp.transform.localScale = Vector3.one;
                itemTemp.transform.localRotation = Quaternion.identity;
                itemTemp.transform.localPosition = new Vector3(0, -110 * index, 0);
                itemTemp.gameObject.SetActive(true);
                recordList.Add(itemTemp);
            }

        }
        else if (realyNum < currntNum)
        {
            for (int index = realyNum; index < currntNum; index++)
            {
                GameObject.Destroy(recordList[index]);
                recordList[index] = null;
            }
            // Removes the rows destroyed just above, so the list length equals the target count.
            recordList.RemoveRange(realyNum, currntNum - realyNum);
        }


        // After the clamp above, realyNum is at least standardNum, so this branch always runs and
        // resets the background, the scale and the camera size.
        if (realyNum >= standardNum)
        {
            // Each row past five adds 110 to the background. With 8 rows and a standard height of
            // 600: 330 + 600 = 930, so scale = 1.55 and orthographicSize = 2.88 × 1.55 ≈ 4.46.
            // With five rows, the background returns to the standard height and scale to 1.
            mainBg.height = (int)(((realyNum - standardNum) * 110) + standardHeight);
            mainBg.Update();
            scale = (((realyNum - standardNum) * 110) + standardHeight) / standardHeight;

            if (scale < 1)
            {
                scale = 1;
            }
            currentamera.orthographicSize = 2.88f * scale;
        }
        
    }


    /// <summary>
    /// Hides the panel only if it is visible, and by default also removes the curtain.
    /// </summary>
    private void HideGameRecordPanel(bool isCloseCurtin = true)
    {
        if (_goGameRecord.activeSelf)
        {
            _goGameRecord.SetActive(false);
            if (isCloseCurtin)
            {
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN);
            }
        }
    }

    /// <summary>
    /// 生成截图方法
    /// </summary>
    /// <returns></returns>
    public void GetOneCapture()
    {
        //战绩窗口打开状态
        currentamera.gameObject.SetActive(true);
        Utils.GetMain().StartCoroutine(CaptureRecord());

    }

    /// <summary>
    /// WaitForSeconds counts scaled game time, so the one-second wait before measuring follows
    /// Time.timeScale.
    /// </summary>
    IEnumerator CaptureRecord()
    {
        yield return new WaitForSeconds(1.0f);
        GetCaptureTexture();

    }

    /// <summary>
    /// 根据缩放比,调整大小
    /// </summary>
    private void GetCaptureTexture()
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        // Deleting the old file first means GetPicturePath returns empty until the new JPG has
        // been written.
        if (File.Exists(path + pictureName))
        {
            File.Delete(path + pictureName);
        }
        // The camera size is applied again before projecting the markers, so their screen points
        // match the scaled view.
        currentamera.orthographicSize = 2.88f * scale;
        //获取正交摄像机中的相对坐标
        Vector3 topOne = currentamera.WorldToScreenPoint(topPointTran.transform.position);

        Vector3 topTwo = currentamera.WorldToScreenPoint(bottomPointTran.transform.position);



        // Width is the bottom marker's x minus the top marker's x. Height is the top y minus the
        // bottom y, because screen y grows upward. For example, top (100,700) and bottom (500,200)
        // give 400 by 500.
        float captureWitdth = topTwo.x - topOne.x;

        //高度为上减下
        float captureHeight = topOne.y - topTwo.y;

        Rect captureRect;
        // With LandscapeLeft, the rectangle starts at the bottom marker's y. Otherwise it starts
        // at pixelHeight minus the top marker's y. Each value is multiplied by scale, because the
        // render texture is the screen size times scale; for example, x 100 becomes 155 at a scale
        // of 1.55.
        if (Screen.orientation== ScreenOrientation.LandscapeLeft)
        {
            captureRect = new Rect(topOne.x * scale, topTwo.y * scale, captureWitdth * scale, captureHeight * scale);
        }
        else
        {
            captureRect = new Rect(topOne.x * scale, (currentamera.pixelHeight - topOne.y) * scale, captureWitdth * scale, captureHeight * scale);
        }




        Utils.GetMain().StartCoroutine(CaptureScreenshotByCaeram(currentamera, captureRect));

    }


    /// <summary>
    /// 根据摄像机,拍摄照片录制
    /// </summary>
    /// <param name="renderCamera"> 渲染的摄像机</param>
    /// <param name="reanderRect">渲染区域的坐标</param>
    IEnumerator CaptureScreenshotByCaeram(Camera renderCamera, Rect reanderRect)
    {
        // Waits for the end of the frame, then renders the camera into a render texture the size
        // of the screen times scale. That texture is made active so that ReadPixels copies the
        // rectangle from it into an RGB24 texture, which is encoded to JPG and written to disk.
        // One more frame end passes before the camera target is released and the render texture is
        // destroyed.
        yield return new WaitForEndOfFrame();

        //预先渲染一张屏幕大小的贴图
        RenderTexture mRender = new RenderTexture((int)(Screen.width * scale), (int)(Screen.height * scale), -2);

        //将相机的渲染的内容,写入到屏幕大小的贴图中
        renderCamera.targetTexture = mRender;
        RenderTexture.active = mRender;
        renderCamera.Render();
        Texture2D mTexture = new Texture2D((int)reanderRect.width, (int)reanderRect.height, TextureFormat.RGB24, false);
        //将屏幕中固定坐标点拍摄到新的2DTexture中
        mTexture.ReadPixels(reanderRect, 0, 0);
        mTexture.Apply();

        byte[] bytes = mTexture.EncodeToJPG();
        File.WriteAllBytes(path+pictureName, bytes);

        yield return new WaitForEndOfFrame();
        renderCamera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(mRender);

        Debug.Log("create on picture!");

    }
    /// <summary>
    /// 获取图片地址
    /// </summary>
    /// <returns></returns>
    private string GetPicturePath()
    {
        // Returns the full path only when the file exists. An empty string tells SharPicture that
        // there is no capture yet.
        if (File.Exists(path + pictureName))
        { return path + pictureName; }


        return string.Empty;
      

    }
    /// <summary>
    /// 共享该图片对象
    /// </summary>
    private void SharPicture()
    {
        // Stops with an error log when there is no captured file.
        string picPath = GetPicturePath();
        Debug.Log("SharGameRecordView PicPath" + picPath);
        if (string.IsNullOrEmpty(picPath))
        {
            Debug.LogError("路径为空,没取到图片");
            return;
        }
        cn.sharesdk.unity3d.ShareContent shareContent = new cn.sharesdk.unity3d.ShareContent();
        shareContent.SetTitle("我的战绩");

        shareContent.SetImagePath(picPath);
        shareContent.SetShareType(2);
        // The false flag makes the share window show its room close button and leave the curtain
        // alone.
        MyShareContent myShareContent = new MyShareContent(shareContent, false);
        EventManager.PostEvent(Evt.CMD_SHOW_SHARE_UI, myShareContent);

    }
   
}
