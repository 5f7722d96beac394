// Plays Unity's part for the menu scene: runs the frame loop in real time and carries out the
// player's typed commands: click NAME [N], key KEY, drag NAME DX, wait SECONDS, look, quit.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    readonly TextWriter m_pOut;
    readonly Stopwatch m_pClock = Stopwatch.StartNew();
    double m_dLastFrame;

    public Host(TextWriter output) { m_pOut = output; }

    /// <summary>One frame of the real time since the last one (at most 0.1 s), at about 30 frames a second.</summary>
    public void Frame()
    {
        Thread.Sleep(Math.Max(0, (int)((m_dLastFrame + 1.0 / 30 - m_pClock.Elapsed.TotalSeconds) * 1000)));
        double now = m_pClock.Elapsed.TotalSeconds;
        Engine.Step((float)Math.Min(0.1, now - m_dLastFrame));
        m_dLastFrame = now;
    }

    /// <summary>Runs frames until done() holds or the seconds have passed; tells whether it held.</summary>
    public bool RunUntil(Func<bool> done, double seconds)
    {
        double end = m_pClock.Elapsed.TotalSeconds + seconds;
        while (!done())
        {
            if (m_pClock.Elapsed.TotalSeconds >= end) return false;
            Frame();
        }
        return true;
    }

    /// <summary>The n-th active object of that name, in draw order, or null.</summary>
    public static GameObject FindActive(string name, int n = 1)
    {
        return Engine.AllObjects().Where(go => go.name == name && go.activeInHierarchy).Skip(n - 1).FirstOrDefault();
    }

    /// <summary>Carries out one command; false once the player quits.</summary>
    public bool Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "click":
                {
                    Button b = w.Length > 1 ? FindActive(w[1], w.Length > 2 ? int.Parse(w[2]) : 1)?.GetComponent<Button>() : null;
                    if (b == null) m_pOut.WriteLine("no active button " + (w.Length > 1 ? w[1] : ""));
                    else b.onClick.Invoke();
                    break;
                }
            case "key":
                if (w.Length > 1 && Enum.TryParse(w[1], true, out KeyCode key))
                {
                    Input.PressKey(key);
                    Input.ReleaseKey(key);
                    Frame();
                }
                else m_pOut.WriteLine("unknown key");
                break;
            case "drag":
                {
                    GameObject go = w.Length > 2 ? FindActive(w[1]) : null;
                    if (go == null || go.GetComponent<IBeginDragHandler>() == null)
                    {
                        m_pOut.WriteLine("nothing to drag called " + (w.Length > 1 ? w[1] : ""));
                        break;
                    }
                    float dx = float.Parse(w[2], CultureInfo.InvariantCulture);
                    go.GetComponent<IBeginDragHandler>().OnBeginDrag(new PointerEventData { position = Vector2.zero });
                    Frame();
                    go.GetComponent<IDragHandler>().OnDrag(new PointerEventData { position = new Vector2(dx, 0) });
                    Frame();
                    go.GetComponent<IEndDragHandler>().OnEndDrag(new PointerEventData { position = new Vector2(dx, 0) });
                    break;
                }
            case "wait":
                RunUntil(() => false, w.Length > 1 ? double.Parse(w[1], CultureInfo.InvariantCulture) : 1);
                break;
            case "look":
                m_pOut.Write(Look());
                break;
            case "quit":
                return false;
            default:
                m_pOut.WriteLine("commands: click NAME [N], key KEY, drag NAME DX, wait SECONDS, look, quit");
                break;
        }
        return true;
    }

    /// <summary>The renderer's stand-in: the active objects that show something, in draw order.</summary>
    public static string Look()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in Engine.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Button button = go.GetComponent<Button>();
            if (text == null && image == null) continue;
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
            sb.Append(new string(' ', 2 * depth)).Append(go.name);
            if (button != null) sb.Append(" [button]");
            if (text != null) sb.Append(" \"").Append(text.text).Append('"');
            if (image != null && image.sprite != null)
                sb.Append(" image=").Append(image.sprite.name).Append(' ').Append(image.sprite.texture.width).Append('x').Append(image.sprite.texture.height);
            if (image != null && image.fillAmount < 1) sb.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            sb.AppendLine();
        }
        return sb.ToString();
    }
}
