/*
 * Checks the save file byte by byte, the loading of a hand-written file, and the refusals that
 * keep money, people and cells within their limits. Several tests set state directly through cc
 * (setmoney, temppeople, fog pixels, blocks) and then drive the UI, so each limit is reached
 * without long play.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class rules : game
{
    static string file(string name) { return Path.Combine(Application.persistentDataPath, name); }

    [Fact]
    public void save_file_holds_each_field_in_order()
    {
        place(1002, 140, 130);
        at(140, 130).transform.eulerAngles = new Vector3(0, 30, 0);
        cc.fogtexture.SetPixel(5, 6, new Color(0.5f, 0.5f, 0.5f, 0));
        World.Instance.SetBlockAt(10, 8, 20, 3);
        save("f");
        BinaryReader r = new BinaryReader(File.OpenRead(file("f.vox")));
        // The header is five Int32 values; here money 1500 of a 10200 limit, followed by 0 people
        // of a limit of 4 from the single 1002.
        Assert.Equal(new[] { 1, 1500, 10200, 0, 4 }, new[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32() });
        // The fog is one byte per pixel, indexed x + z*256: 0 where the alpha was cleared, 1 where
        // fog remains.
        byte[] fog = r.ReadBytes(256 * 256);
        Assert.Equal(0, fog[5 + 6 * 256]);
        Assert.Equal(1, fog[6 + 5 * 256]);
        // The blocks use the same x + y*256 + z*16384 order as block().
        Assert.Equal(3, r.ReadBytes(256 * 64 * 256)[10 + 8 * 256 + 20 * 256 * 64]);
        Assert.Equal(1, r.ReadInt32());
        // Next come the object count and, for each building, its id, x, y and z, followed by its
        // yaw as a float.
        Assert.Equal(new[] { 1002, 140, 7, 130 }, new[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32() });
        Assert.Equal(30, r.ReadSingle(), 3);
        r.Close();
    }

    [Fact]
    public void load_caps_people_limit_and_skips_unknown_ids()
    {
        BinaryWriter w = new BinaryWriter(File.Create(file("c.vox")));
        foreach (int v in new[] { 1, 5, 100, 2, 60 })
            w.Write(v);
        w.Write(new byte[256 * 256]);
        byte[] blocks = new byte[256 * 64 * 256];
        for (int i = 0; i < blocks.Length; i++)
            blocks[i] = (byte)(i / 256 % 64 < 8 ? 1 : 0);
        // The unknown block value 200 loads as air.
        blocks[3 + 7 * 256] = 200;
        w.Write(blocks);
        w.Write(2);
        foreach (int id in new[] { 9999, 1002 })
        {
            w.Write(id);
            w.Write(140);
            w.Write(7);
            w.Write(130);
            w.Write(45f);
        }
        w.Close();
        start.build("c.vox");
        settle();
        // Money 5 of 100 loads as given, but a people limit of 60 is capped to 50.
        Assert.Equal("5/100", label("TopUi/Right/Money"));
        Assert.Equal("2/50", label("TopUi/Right/people"));
        Assert.Equal(0, block(3, 7, 0));
        Assert.Equal(1002, at(140, 130).id);
        Assert.Equal(45, at(140, 130).transform.eulerAngles.y, 3);
        // The unknown id 9999 is skipped, and only the 1002 is loaded.
        Assert.Single(World.Instance.objects);
        // All-zero fog bytes load as clear everywhere.
        Assert.Equal(0, cc.fogtexture.GetPixel(200, 200).a);
    }

    [Fact]
    public void vox_is_added_once()
    {
        save("x.vox");
        save("y");
        // A name that already ends in .vox is not given a second extension.
        Assert.Equal(new[] { "x.vox", "y.vox" }, System.Array.ConvertAll(Directory.GetFiles(Application.persistentDataPath), Path.GetFileName));
    }

    [Fact]
    public void empty_names_save_and_load_nothing()
    {
        play("click toolbar/Select", "click bottom/SystemMenu/save", "click savepanel/save", "wait 1.5");
        // With an empty name, the panel stays open and no file is written.
        Assert.True(shown("savepanel"));
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
        play("click savepanel/cancel", "click bottom/SystemMenu/load", "click loadpanel/load");
        // Loading with no entry picked closes the panel and shows no indication.
        Assert.False(shown("loadpanel"));
        Assert.False(shown("indication"));
    }

    [Fact]
    public void drawing_is_refused_on_fog()
    {
        play("click toolbar/Drawing", "touch " + screen(126.5f, 7, 128.5f), "release");
        Assert.Equal(0, block(126, 8, 128));
    }

    [Fact]
    public void building_is_refused_without_money_or_room_and_costs_nothing()
    {
        // 900 is below the 1000 cost of a 1001, but enough for one 1002 at 500.
        cc.setmoney(900);
        place(1001, 140, 130);
        Assert.Empty(World.Instance.objects);
        place(1002, 140, 130);
        place(1002, 140, 130);
        Assert.Single(World.Instance.objects);
        // The second 1002 on a taken cell is refused and costs nothing, which leaves 900 − 500 =
        // 400.
        Assert.Equal(400, cc.data.money);
    }

    [Fact]
    public void a_move_onto_a_taken_cell_goes_back()
    {
        place(1002, 140, 130);
        place(1002, 142, 130);
        select(140, 130);
        play("click buildingmenu0/move", "touch " + screen(142.5f, 7, 130.5f), "release");
        Assert.Equal(1002, at(140, 130).id);
        Assert.Equal(new Vector3(140, 7, 130), at(140, 130).transform.position);
    }

    [Fact]
    public void income_stops_at_the_money_limit()
    {
        place(1001, 130, 130);
        cc.setmoney(9995);
        play("wait 2");
        // 9995 plus the income over 2 s stops at the 10000 limit.
        Assert.Equal(10000, cc.data.money);
    }

    [Fact]
    public void no_worker_past_the_people_limit()
    {
        place(1001, 130, 130);
        // With pending people already at the limit of 8, a worker request adds no one.
        cc.temppeople = 8;
        select(130, 130);
        play("click buildingmenu0/createpeople", "wait 3.5");
        Assert.Equal("1/8", label("TopUi/Right/people"));
    }

    [Fact]
    public void no_unit_without_money()
    {
        place(1003, 140, 130);
        cc.setmoney(50);
        select(140, 130);
        play("click buildingmenu1/buttons/createunit", "click bottom/UnitMenu/ScrollView/Grid/0");
        Assert.Null(at(140, 130).gamemenu);
        // 50 is less than the unit's 100, so no production starts and the money is unchanged.
        Assert.Equal(50, cc.data.money);
    }

    [Fact]
    public void setstatus_to_the_same_status_still_clears_the_camera_modes()
    {
        // The world starts in Building status, so this click keeps the status the same yet still
        // turns scrolling off.
        play("click Right/Scroll", "click toolbar/Building");
        Assert.False(cc.isScroll);
        Assert.False(start.ui.FindChild("Right/Scroll").GetComponent<UIToggle>().value);
    }
}
