/*
 * Plays each job through the base class's commands on a fresh world seeded the same way, then
 * checks labels, block values, fog alpha, camera position and the building list. Commands run in
 * the given order, and frames advance only on a wait, so an assertion between commands sees the
 * state before timed work such as production or saving finishes. Buildings are found by their
 * ground cell through at, and touch points are taken from the camera at that moment, so a test
 * that moves the camera first changes where later touches land.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, numbered as there.</summary>
public class jobs : game
{
    [Fact]
    public void j01_new_world()
    {
        // Far from the center the fog is still at 0.6 alpha; money starts at 2000 of a 10000
        // limit, and no one lives in the world yet.
        Assert.Equal(0.6f, cc.fogtexture.GetPixel(200, 10).a, 3);
        Assert.Equal("2000/10000", label("TopUi/Right/Money"));
        Assert.Equal("0/0", label("TopUi/Right/people"));
        Assert.True(shown("bottom/BuildingMenu"));
        Assert.Equal("$500", label("bottom/BuildingMenu/ScrollView/Grid/1/Price"));
        Assert.Equal(3, start.ui.FindChild("bottom/BuildingMenu/ScrollView/Grid").childCount);
        // The flat ground's top block is at y 7, so index 0 + 7*256 + 255*16384 holds 1 and the
        // cell above it holds air.
        Assert.Equal(1, block(0, 7, 255));
        Assert.Equal(0, block(0, 8, 255));
        Assert.Equal(new Vector3(128, 7, 128), cc.transform.position);
        Assert.False(shown("indication"));
    }

    [Fact]
    public void j02_load_at_start()
    {
        place(1001, 130, 130);
        at(130, 130).transform.eulerAngles = new Vector3(0, 45, 0);
        save("w");
        start.build("w.vox");
        settle();
        // The money is the second Int32 of the file, at byte offset 4, so the test compares
        // against whatever income had built up by save time.
        int money = System.BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "w.vox")), 4);
        Assert.Equal(money + "/10000", label("TopUi/Right/Money"));
        Assert.Equal("1/8", label("TopUi/Right/people"));
        Assert.Equal(0, cc.fogtexture.GetPixel(130, 130).a);
        building b = at(130, 130);
        Assert.Equal(1001, b.id);
        // Once loaded, the building reports y 8, even though it was placed on ground cell 7.
        Assert.Equal(8, b.y);
        Assert.Equal(45, b.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void j03_new_world_during_play()
    {
        place(1002, 130, 130);
        play("click bottom/SystemMenu/new");
        Assert.Equal("New World Creating", label("indication/Content"));
        // After 1.5 s the fresh world has no objects and its money is back at the starting 2000.
        play("wait 1.5");
        Assert.Empty(World.Instance.objects);
        Assert.Equal("2000/10000", label("TopUi/Right/Money"));
        Assert.False(shown("indication"));
    }

    [Fact]
    public void j04_pick_building()
    {
        // Grid child n picks building 1001 + n, so child 2 gives 1003.
        play("click bottom/BuildingMenu/ScrollView/Grid/2");
        Assert.Equal(1003, cc.currentbuilding);
        // 2001 is the unit id from j11; going back to Building status resets the pick to 1001.
        cc.currentbuilding = 2001;
        play("click toolbar/Select", "click toolbar/Building");
        Assert.Equal(1001, cc.currentbuilding);
    }

    [Fact]
    public void j05_place_building()
    {
        // The touch alone creates a temporary building that follows the finger cell by cell before
        // it is placed.
        play("touch " + screen(130.5f, 7, 130.5f));
        Assert.Equal(new Vector3(130, 7, 130), cc.tempselectedbuilding.transform.position);
        play("move " + screen(131.5f, 7, 130.5f));
        Assert.Equal(new Vector3(131, 7, 130), cc.tempselectedbuilding.transform.position);
        play("release");
        Assert.Equal(1001, at(131, 130).id);
        // The 1001 building costs 1000 (2000 becomes 1000) and brings one person with a limit of
        // 8.
        Assert.Equal("1000/10000", label("TopUi/Right/Money"));
        Assert.Equal("1/8", label("TopUi/Right/people"));
        // Fog clears 7 cells away on each axis from the building at 131,130, but not 9 cells to
        // the east.
        Assert.Equal(0, cc.fogtexture.GetPixel(124, 137).a);
        Assert.Equal(0.6f, cc.fogtexture.GetPixel(140, 130).a, 3);
        Assert.Equal(cameracenter.DrawingStatus.Select, cc.currentstatus);
        play("wait 0.1");
        int money = cc.data.money;
        place(1002, 150, 130);
        // The 1002 building costs 500; the 4 extra allow for income that accrues while the place
        // commands run.
        Assert.InRange(cc.data.money, money - 500, money - 496);
        // A 1002 adds 200 to the money limit and 4 to the people limit, without adding people.
        Assert.EndsWith("/10200", label("TopUi/Right/Money"));
        Assert.Equal("1/12", label("TopUi/Right/people"));
    }

    [Fact]
    public void j05_place_building_near_the_edge()
    {
        // With the camera near the z = 0 edge, the touch lands at z 2 and the placement still
        // counts.
        cc.transform.position = new Vector3(130, 7, 3);
        place(1001, 130, 2);
        Assert.Equal("1/8", label("TopUi/Right/people"));
    }

    [Fact]
    public void j06_draw_block()
    {
        // Drawing is refused on fog, so a building is placed first to clear the cells nearby.
        place(1001, 130, 130);
        int x = 124;
        // Steps east from 124 until no building is recorded at that cell on row 128.
        while (at(x, 128) != null)
            x++;
        play("click toolbar/Drawing", "click bottom/TileDrawMenu/Stone", "touch " + screen(x + 0.5f, 7, 128.5f));
        // Stone is block 3, and the preview cube is shown only while the touch is held.
        Assert.Equal(3, cc.addTempCube.GetComponent<blockcube>().block);
        Assert.True(cc.addTempCube.activeSelf);
        play("release");
        // The drawn block goes on top of the ground, at y 8.
        Assert.Equal(3, block(x, 8, 128));
    }

    [Fact]
    public void j07_erase_block()
    {
        // Erasing works on a fogged cell, removing the top ground block at y 7 and leaving y 6.
        play("click toolbar/Eraing", "touch " + screen(126.5f, 7, 128.5f), "release");
        Assert.Equal(0, block(126, 7, 128));
        Assert.Equal(1, block(126, 6, 128));
    }

    [Fact]
    public void j08_swap_block()
    {
        // Lift 0 touches the block itself; picking Sand afterward sets that block to 4.
        play("click toolbar/Change", "touch " + screen(126.5f, 7, 128.5f, 0), "release", "click bottom/TileDrawMenu/Sand");
        Assert.Equal(4, block(126, 7, 128));
    }

    [Fact]
    public void j09_select()
    {
        place(1002, 130, 130);
        select(130, 130);
        Assert.True(shown("buildingmenu0"));
        // The hud menu is tied to the selected building's transform.
        Assert.Equal(at(130, 130).transform, start.ui.FindChild("buildingmenu0").GetComponent<hud>().hudposition);
        play("touch " + screen(125.5f, 7, 127.5f, 0), "release", "click bottom/SystemMenu/focus");
        // Touching cell 125,127 and pressing focus puts the camera at the cell's center, half a
        // block below ground level 7.
        Assert.Equal(new Vector3(125.5f, 6.5f, 127.5f), cc.transform.position);
    }

    [Fact]
    public void j10_make_worker()
    {
        place(1001, 130, 130);
        select(130, 130);
        play("click buildingmenu0/createpeople");
        select(130, 130);
        // Two worker requests are made, but two seconds later the count has not yet risen.
        play("click buildingmenu0/createpeople", "wait 2");
        Assert.Equal("1/8", label("TopUi/Right/people"));
        play("wait 1.5");
        // By about 3.5 s in total, only one worker has been added.
        Assert.Equal("2/8", label("TopUi/Right/people"));
    }

    [Fact]
    public void j11_make_and_place_unit()
    {
        place(1003, 130, 130);
        select(130, 130);
        play("click buildingmenu1/buttons/createunit");
        Assert.Equal("$100", label("bottom/UnitMenu/ScrollView/Grid/0/Price"));
        play("click bottom/UnitMenu/ScrollView/Grid/0");
        // A 1003 costs 1500 and the unit 100, so 2000 becomes 400.
        Assert.Equal("400/10000", label("TopUi/Right/Money"));
        Assert.NotNull(at(130, 130).gamemenu);
        // Once the unit is ready, status switches to BatchingUnit, and the next touch places it.
        play("wait 3.5");
        Assert.Equal(cameracenter.DrawingStatus.BatchingUnit, cc.currentstatus);
        play("touch " + screen(127.5f, 7, 129.5f), "release");
        Assert.Equal(2001, at(127, 129).id);
        // Placing the unit costs nothing more, and no income arrives during these waits.
        Assert.Equal("400/10000", label("TopUi/Right/Money"));
    }

    [Fact]
    public void j12_move_building()
    {
        place(1002, 130, 130);
        select(130, 130);
        play("click buildingmenu0/move", "touch " + screen(126.5f, 7, 127.5f), "move " + screen(125.5f, 7, 127.5f), "release");
        Assert.Equal(1002, at(125, 127).id);
        Assert.Equal(new Vector3(125, 7, 127), at(125, 127).transform.position);
        // The building is moved rather than copied, and the move marker is hidden after release.
        Assert.Single(World.Instance.objects);
        Assert.False(cc.moveobject.activeSelf);
    }

    [Fact]
    public void j13_rotate_building()
    {
        place(1002, 130, 130);
        select(130, 130);
        // Dragging from 6 cells east of the building to 6 cells south-facing +z turns it to a yaw
        // of 270 while the touch is still held.
        play("click buildingmenu0/rotate", "touch " + screen(136, 7, 130, 0), "move " + screen(130, 7, 136, 0));
        Assert.Equal(270, at(130, 130).transform.eulerAngles.y, 3);
        play("release");
        Assert.False(cc.rotobject.activeSelf);
        save("turned");
        start.build("turned.vox");
        settle();
        Assert.Equal(270, at(130, 130).transform.eulerAngles.y, 3);
    }

    [Fact]
    public void j14_camera()
    {
        // Turning rotation on switches scroll off, along with its toggle, so the camera modes
        // exclude each other.
        play("click Right/Scroll", "click Right/rotation");
        Assert.False(cc.isScroll);
        Assert.False(start.ui.FindChild("Right/Scroll").GetComponent<UIToggle>().value);
        // Dragging 100 px to the left moves the camera center past its starting x of 128.
        play("click Right/Scroll", "touch 640 360", "move 540 360", "release");
        Assert.True(cc.transform.position.x > 129);
        Vector3 p = cc.transform.position;
        play("click Right/camscroll", "touch 640 360", "move 640 460", "release");
        Assert.True(cc.transform.position.y < p.y);
        // A 30 px drag turns the camera's parent by 30 degrees, which is one degree per pixel.
        play("click Right/rotation", "touch 640 360", "move 670 360", "release");
        Assert.Equal(30, Camera.main.transform.parent.eulerAngles.y, 3);
        play("slide Right/zslider 0.25");
        // A slider value of 0.25 puts the camera center at height 48.
        Assert.Equal(48, cc.transform.position.y, 3);
    }

    [Fact]
    public void j15_save()
    {
        // Submitting the input saves just as the save button does.
        play("click toolbar/Select", "click bottom/SystemMenu/save", "type savepanel/input one", "submit savepanel/input", "wait 1.5");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "one.vox")));
        play("type savepanel/input two", "click savepanel/save");
        Assert.False(shown("savepanel"));
        Assert.Equal("Saving", label("indication/Content"));
        play("wait 1.5", "click bottom/SystemMenu/save", "click savepanel/cancel");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "two.vox")));
        // The current filename is kept without the .vox extension, and cancel closes the panel
        // without saving.
        Assert.Equal("two", gamemanager.Instance.filename);
        Assert.False(shown("savepanel"));
    }

    [Fact]
    public void j16_load()
    {
        place(1002, 130, 130);
        save("a");
        place(1002, 132, 130);
        play("click bottom/SystemMenu/load");
        Assert.Equal("a.vox", label("loadpanel/ScrollView/Grid/0/Label"));
        play("click loadpanel/ScrollView/Grid/0", "click loadpanel/load", "wait 1.5");
        Assert.Single(World.Instance.objects);
        // After the load, one building and the money saved in file a come back: 2000 − 500 = 1500.
        Assert.Equal("1500/10200", label("TopUi/Right/Money"));
        Assert.False(shown("loadpanel"));
    }

    [Fact]
    public void j17_quit()
    {
        play("key escape");
        // The quit message quotes the current filename, Untitle, for a world that has never been
        // saved.
        Assert.Contains("\"Untitle\"", label("QuitMessage/Sprite/Content"));
        play("click QuitMessage/Sprite/cancel");
        Assert.False(shown("QuitMessage"));
        play("key escape", "click QuitMessage/Sprite/dontsave");
        // Choosing dontsave quits at once, while choosing save quits only after the save has
        // finished.
        Assert.True(Application.quitting);
        Application.quitting = false;
        play("click QuitMessage/Sprite/save");
        Assert.False(Application.quitting);
        play("wait 1.5");
        Assert.True(Application.quitting);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Untitle.vox")));
    }

    [Fact]
    public void j18_income()
    {
        place(1001, 130, 130);
        play("wait 0.125");
        int money = cc.data.money;
        play("wait 2");
        // A single 1001 brings in 16 money over 2 s.
        Assert.Equal(money + 16, cc.data.money);
    }

    [Fact]
    public void j19_ads()
    {
        int asked = AdlibPlugin.requests;
        play("click toolbar/Select", "click bottom/SystemMenu/new", "wait 1.5");
        save("ad");
        play("click bottom/SystemMenu/load", "click loadpanel/ScrollView/Grid/0", "click loadpanel/load", "wait 1.5");
        // One new world, one save and one load add three ad requests, and the loaded world keeps
        // the fresh 2000.
        Assert.Equal(asked + 3, AdlibPlugin.requests);
        Assert.Equal("2000/10000", label("TopUi/Right/Money"));
    }

    [Fact]
    public void j20_followers()
    {
        place(1002, 130, 130);
        select(130, 130);
        Transform menu = start.ui.FindChild("buildingmenu0");
        Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(130, 10, 130));
        // The hud menu's local y matches the screen y of a point 3 above the building, less 360.
        Assert.Equal(s.y - 360, menu.localPosition.y, 2);
        play("click buildingmenu0/move", "touch " + screen(126.5f, 7, 127.5f));
        // The move marker snaps to the whole cell under the touch.
        Assert.Equal(new Vector3(126, 7, 127), cc.moveobject.transform.position);
        float y = start.falling.transform.position.y;
        play("wait 1");
        // The falling object drops 0.8 per second.
        Assert.Equal(y - 0.8f, start.falling.transform.position.y, 3);
    }
}
