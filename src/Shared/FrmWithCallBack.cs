/*
 * Base form for a tool: it holds the session, logs messages into Session.Logs and a list that
 * fills the form, and shows the waiting text in a bottom status label.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin.Shared;

/// <summary>The base form of a tool: its session, a log list and a status line.</summary>
public class FrmWithCallBack : UIForm
{
    private readonly ListBox _logList = new() { Dock = DockStyle.Fill };
    private readonly Label _status = new() { Dock = DockStyle.Bottom };

    public FrmWithCallBack(AppSession session)
    {
        Session = session;
        Text = session.Name;
        Controls.Add(_logList);
        // Added after the Fill list, so it docks first at the bottom and the list takes the rest.
        Controls.Add(_status);
    }

    public AppSession Session { get; }
    public string ToolId => Session.Code;
    public bool IsDevelopment => Debugger.IsAttached;

    public void AddLog(string message, string level, bool show)
    {
        // With Logs null nothing is recorded, yet the message can still be shown.
        Session.Logs?.Add(new Log { Time = DateTime.Now, Message = message, Level = level });
        if (show)
            _logList.Items.Add(message);
    }

    public void ShowWaiting(int seconds) =>
        _status.Text = string.Format(BaseConfig<ResourceText>.Current.Waiting, seconds);
}
