/*
 * Connects the game to Sina Weibo through ShareSDK. Start opens the SDK with the registration key,
 * names this GameObject as the callback receiver, and configures the platform from the serialized
 * keys and redirect URI. Authorize and Share call into the SDK with handlers that pass only the
 * response state on to OnAuthorizeEvent and OnShareEvent. Share builds its text from the overall
 * score placed between the prefix and postfix, and attaches the current scene capture path.
 */
using UnityEngine;
using System;
using System.Collections;
using cn.sharesdk.unity3d;

// 新浪微博分享
internal sealed class SinaWeiboShare : MonoBehaviour
{
    /// <summary>
    /// 分享内容前缀
    /// </summary>
    [SerializeField]
    private string m_contentInfoPrefix;
    /// <summary>
    /// 分享内容后缀
    /// </summary>
    [SerializeField]
    private string m_contentInfoPostfix;
    /// <summary>
    /// 分享标题
    /// </summary>
    [SerializeField]
    private string m_titleInfo;
    /// <summary>
    /// 分享描述
    /// </summary>
    [SerializeField]
    private string m_descInfo; 
    /// <summary>
    /// 分享网站
    /// </summary>
    [SerializeField]
    private string m_siteInfo;

    /// <summary>
    /// 注册分析服务返回的注册密钥
    /// </summary>
    [SerializeField]
    private string m_registerKey = "YOUR_SHARESDK_APP_KEY";
    /// <summary>
    /// 使用指定的AppToken初始化新浪微博平台
    /// </summary>
    [SerializeField]
    private string m_appKey = "YOUR_WEIBO_APP_KEY";
    /// <summary>
    /// 新浪微博平台密钥
    /// </summary>
    [SerializeField]
    private string m_appSecret = "YOUR_WEIBO_APP_SECRET";
    /// <summary>
    /// 设置回调网址，如果是使用客户端SSO，回调地址不可以设置为Web页面
    /// </summary>
    [SerializeField]
    private string m_redirectURI = "https://www.sina.com";

    /// <summary>
    /// 授权回调
    /// </summary>
    public event Action<ResponseState> OnAuthorizeEvent;
    /// <summary>
    /// 分享回调
    /// </summary>
    public event Action<ResponseState> OnShareEvent;

    public static SinaWeiboShare Singleton
    {
        get;
        private set;
    }

    #region MonoBehaviour

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
    }

    void Start()
    {
        // Authorize and Share depend on this setup having run in Start.
        ShareSDK.setCallbackObjectName(gameObject.name);
        ShareSDK.open(m_registerKey);
        Hashtable config = new Hashtable();
        config.Add("app_key", m_appKey);
        config.Add("app_secret", m_appSecret);
        config.Add("redirect_uri", m_redirectURI);
        ShareSDK.setPlatformConfig(PlatformType.SinaWeibo, config);
    }

    #endregion

    #region MANAGER

    // 授权
    public void Authorize()
    {
        AuthResultEvent authCallback = new AuthResultEvent(AuthResultHandler);
        ShareSDK.authorize(PlatformType.SinaWeibo, authCallback);
    }

    // 分享
    public void Share()
    {
        Hashtable contentInfo = new Hashtable();
        // For example, prefix "Score: ", score 1200 and postfix "!" give "Score: 1200!".
        contentInfo["content"] = m_contentInfoPrefix + GameScore.Singleton.OverallScore + m_contentInfoPostfix;
        contentInfo["image"] = SceneCaptureManager.Singleton.GetSceneCapturePath();
        contentInfo["title"] = m_titleInfo;
        contentInfo["description"] = m_descInfo;
        // The redirect URI is used as both the link and the site URL.
        contentInfo["url"] = m_redirectURI;
        contentInfo["type"] = Convert.ToString(2);
        contentInfo["siteUrl"] = m_redirectURI;
        contentInfo["site"] = m_siteInfo;

        ShareResultEvent contentCallback = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.SinaWeibo, contentInfo, contentCallback);
    }

    // 授权回调
    void AuthResultHandler(ResponseState state, PlatformType type, Hashtable error)
    {
        // The platform, error and other arguments are dropped; listeners receive only the state.
        if (null != OnAuthorizeEvent)
        {
            OnAuthorizeEvent(state);
        }
    }

    // 分享回调
    void ShareResultHandler(ResponseState state,PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        if (null != OnShareEvent)
        {
            OnShareEvent(state);
        }
    }

    #endregion
}
