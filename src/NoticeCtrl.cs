/// <summary>
/// 选拔赛 公告 控制器
/// </summary>

public class NoticeCtrl : ControlBase
{
    private NoticeModel _model;

    public NoticeCtrl()
    {
    }

    public override void PostInit()
    {
        _model = GetModel<NoticeModel>();
    }

    /// <summary>
    /// 显示公告文本信息
    /// </summary>
    public void ShowNoticeText(string str, bool canReplace = false, float timeout = 3, string BackGroundName = null)
    {
        // A notice on show with canReplace false blocks every new text notice until HideNotice
        // clears it; in that case the method returns without posting anything.
        Notice argsNotice = _model.currentNotice;
        if (argsNotice != null && argsNotice.canReplace == false)
        {
            return;
        }

        Notice notice = new Notice();
        notice.canReplace = canReplace;
        notice.text = str;
        notice.type = NoticeType.NOTICE_TEXT;
        // The timeout is truncated to whole units, so 2.9 becomes 2.
        notice.timeout = (int)timeout;
        notice.param = BackGroundName;
        _model.currentNotice = notice;
        // SHOW_NOTICE carries no payload: listeners read currentNotice, which HideNotice sets to
        // null before it posts the same event.
        EventManager.PostEvent(Evt.SHOW_NOTICE, null);
    }

    /// <summary>
    /// 隐藏公告信息
    /// </summary>
    public void HideNotice()
    {
        _model.currentNotice = null;
        EventManager.PostEvent(Evt.SHOW_NOTICE, null);
    }

    public bool CanShowNotice()
    {
        if (_model.currentNotice != null && _model.currentNotice.canReplace == false)
        {
            return false;
        }
        return true;
    }

}
