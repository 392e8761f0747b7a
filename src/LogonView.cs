/*
 * Empty view: construction and PostInit do nothing, and ProcessEvent handles no events.
 */
using UnityEngine;

/// <summary>
/// 登录
/// </summary>
public class LogonView : ViewBase {
    public LogonView() {
    }

    public override void PostInit() {
    }

    public override void ProcessEvent(Evt evt, object param) {
        switch(evt) {
        }
    }

}
