using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class DebugTest {
    ITestOutputHelper o; public DebugTest(ITestOutputHelper o) { this.o = o; }
    [Fact] public void Dbg() {
        Engine.PrefsFile = "/tmp/t-prefs.txt";
        Host.Start(); PlayerPrefs.DeleteAll();
        Host.Run("play"); Host.Run("level 1"); Host.Run("wait 40");
        Host.Run("hold D"); Host.Run("wait 20"); Host.Run("release D");
        var r = GameObject.Find("Robot"); var p = GameObject.Find("Player");
        for (int i = 0; i < 6; i++) {
            Host.Run("press J"); Host.Run("wait 10");
            o.WriteLine($"{p.transform.position} robot {r.transform.position} {r.GetComponent<EnmitysHealth>().CurrentHealth} anim {p.GetComponent<Animator>().GetInteger("Attacks")} {string.Join(";", Engine.Errors)}");
        }
    }
}
