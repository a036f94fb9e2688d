/*
 * Drives the stage map and the squad picker through the shop test host. SelectMap registers the
 * stage, picker and enemy preview prefabs and builds the map. Each test sets GameManager fields
 * before building, since the controllers read them when they start. The first test checks which
 * pages and stages appear, paging between them, and that pressing a stage opens the picker. The
 * second fills and clears squad slots, buys an extra slot with gems and starts the battle, reading
 * scene changes from the loaded list Host keeps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : ShopHost
{
    [Fact]
    public void OnlyUnlockedPagesAndStagesShowWithStarsAndIcons()
    {
        GameManager.Tutorial = 7;
        // With key_stage 20, page 0 gets fifteen stage buttons and page 1 six, while page 2 stays
        // empty, as asserted below.
        GameManager.key_stage = 20;
        // Stars of stages 0 and 1, 3 + 1, give the total of 4 the map shows.
        GameManager.star[0] = 3;
        GameManager.star[1] = 1;
        var map = SelectMap();
        Assert.True(map.Map[1].activeSelf);
        Assert.False(map.Map[2].activeSelf);
        // The newest unlocked page sits at the origin, and page 0 is moved 15 along x, out of
        // view.
        Assert.Equal(Vector3.zero, map.Map[1].transform.position);
        Assert.Equal(15, map.Map[0].transform.position.x);
        Assert.Equal("4", map.textMeshStars.text);
        Assert.True(map.BackMap.activeSelf);
        Assert.False(map.NextMap.activeSelf);

        // One step lets the pages build their stage buttons before they are collected.
        Engine.Step(0.02f);
        var stages = Engine.objects.Select(o => o.GetComponent<StageController>()).Where(s => s != null).ToList();
        Assert.Equal(6, stages.Count(s => s.transform.parent == map.Map[1].transform));
        Assert.Equal(15, stages.Count(s => s.transform.parent == map.Map[0].transform));
        // Turning on a locked page by hand must still spawn no stages on it.
        map.Map[2].SetActive(true);
        Engine.Step(0.02f);
        Assert.Empty(map.Map[2].transform.children);
        var first = stages.Single(s => s.idStage == 0);
        Assert.Equal("1", first.textMeshStage.text);
        Assert.Equal("star", first.stars[2].spriteName);
        Assert.Equal("stargray", stages.Single(s => s.idStage == 1).stars[1].spriteName);
        Assert.True(stages.Single(s => s.idStage == 14).Boss.activeSelf);
        Assert.True(stages.Single(s => s.idStage == 19).Khobau.activeSelf);
        Assert.False(stages.Single(s => s.idStage == 18).Khobau.activeSelf);

        // Paging back brings page 0 to the origin and swaps which arrow shows; paging forward
        // returns page 1 to the origin.
        Click(map, "OnclickbackMap");
        Assert.Equal(Vector3.zero, map.Map[0].transform.position);
        Assert.True(map.NextMap.activeSelf);
        Assert.False(map.BackMap.activeSelf);
        Click(map, "OnclickNextMap");
        Assert.Equal(Vector3.zero, map.Map[1].transform.position);

        // Pressing stage 17 records it as GameManager.stage and spawns the squad picker.
        Press(stages.Single(s => s.idStage == 17));
        Assert.Equal(17, GameManager.stage);
        Assert.NotNull(Live<SelectUnitController>());
        Click(map, "OnclickbackScene");
        Engine.Step(0.02f);
        Assert.Equal("Shop", loaded.Last());
    }

    [Fact]
    public void SquadPickerFillsSlotsShowsEnemiesAndSellsSlots()
    {
        // levelUnit[2] = 1 owns unit 2 while unit 1 stays locked; 150 gems pay for one extra slot
        // at 100, leaving 50.
        GameManager.Tutorial = 7;
        GameManager.levelUnit[2] = 1;
        GameManager.totalGem = 150;
        GameManager.stage = 14;
        SelectMap();
        // The map may already have opened a picker; otherwise one is made from the registered
        // prefab.
        var picker = Live<SelectUnitController>() ?? Instantiate();
        Engine.Run(0.6f);
        Assert.True(picker.imageLock[1].activeSelf);
        // The picker shows one enemy preview for each entry of DataEnemy for stage 14.
        Assert.Equal(GameManager.DataEnemy[14].Length, picker.pointInstanceEnemyStage.children.Count);

        // A locked unit is refused, so every slot stays at -1.
        Press(picker.boxUnit[1]);
        Assert.Equal(new[] { -1, -1, -1, -1 }, GameManager.unitListBattle);
        Press(picker.boxUnit[2]);
        Assert.Equal(2, GameManager.unitListBattle[0]);
        Assert.True(picker.imageTick[2].activeSelf);
        // With the cap at 1, unit 0 is refused once unit 2 holds the only slot.
        Press(picker.boxUnit[0]);
        Assert.Equal(new[] { 2, -1, -1, -1 }, GameManager.unitListBattle);
        Assert.Equal("1", picker.textMeshpickUnit.text);

        // Buying a slot asks first. The first OK raises the cap from 1 to 2 for 100 gems, and a
        // second OK leaves the cap at 2.
        Click(picker, "OnclickAdd");
        Assert.True(picker.UIQuestion.activeSelf);
        Click(picker, "OnclickOK");
        Assert.Equal(2, GameManager.totalUnitBattle);
        Assert.Equal(50, GameManager.totalGem);
        Assert.Equal("/2", picker.textMeshmaxUnit.text);
        Click(picker, "OnclickOK");
        Assert.Equal(2, GameManager.totalUnitBattle);
        Press(picker.boxUnit[0]);
        Assert.Equal(new[] { 2, 0, -1, -1 }, GameManager.unitListBattle);
        // Pressing a picked unit clears its slot in place, so the other slots keep their
        // positions: {2,0} becomes {-1,0}.
        Press(picker.boxUnit[2]);
        Assert.Equal(new[] { -1, 0, -1, -1 }, GameManager.unitListBattle);
        Assert.False(picker.imageTick[2].activeSelf);

        Press(picker.btnOFF[1]);
        Assert.True(picker.stEnemyAndUnit[1].activeSelf);
        Assert.False(picker.stEnemyAndUnit[0].activeSelf);
        Press(picker.btnstart);
        Engine.Step(0.02f);
        Assert.Equal("GamePlay", loaded.Last());
    }

    /// <summary>
    /// Builds a picker from the SelectMap/SelectUnit prefab that SelectMap registered.
    /// </summary>
    static SelectUnitController Instantiate()
    {
        var picker = (GameObject)Object.Instantiate(Resources.Load("SelectMap/SelectUnit"), Vector3.zero, Quaternion.identity);
        return picker.GetComponent<SelectUnitController>();
    }
}
