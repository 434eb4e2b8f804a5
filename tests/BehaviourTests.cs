/*
 * Tests single gameplay behaviours one at a time. Each test builds a small scene of GameObjects,
 * advances simulated time with EngineLoop.Step for one frame or EngineLoop.Run for a span of
 * seconds, and feeds mouse and key input through Input. It then asserts on transforms, materials,
 * text and component fields. The ray tests share one layout from Box: a camera at the origin looks
 * down +z at a box whose near face lies at z = 9.5.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BehaviourTests : Game
{
    /// <summary>
    /// Builds a box collider centred on position. With the centre at z = 10 and a size of 1 in z,
    /// the near face is at z = 9.5, which is where the ray tests expect the hit point.
    /// </summary>
    static GameObject Box(Vector3 position, Vector3 size)
    {
        var box = new GameObject("Box");
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    [Fact]
    public void DissolveRaisesEachPartsSliceOnItsOwnMaterialThenHidesTheBody()
    {
        var body = new GameObject("Body");
        var parts = Enumerable.Range(0, 2).Select(i =>
        {
            var part = new GameObject("Part" + i).AddComponent<Renderer>();
            part.transform.SetParent(body.transform);
            part.sharedMaterial = new Material { mainTexture = new Texture() };
            return part;
        }).ToArray();
        var textures = parts.Select(p => p.sharedMaterial.mainTexture).ToArray();
        var dissolve = body.AddComponent<DissolveOnDeath>();
        (dissolve.disolveMaterial, dissolve.DesolveTime, dissolve.SmoothingFactor, dissolve.waitBeforeStart) = (new Material(), 1, 20, 0.5f);
        EngineLoop.Step();
        dissolve.DisolveOnDeath();
        EngineLoop.Run(0.4f);
        // Reading material rather than sharedMaterial checks each part's own copy, so parts can
        // dissolve without touching one shared asset.
        Assert.Equal(0, parts[0].material.GetFloat("_SliceAmount"));
        EngineLoop.Run(2);
        Assert.False(body.activeSelf);
        Assert.All(parts, p => Assert.True(p.material.GetFloat("_SliceAmount") >= 0.999f));
        // The dissolve material must not replace each part's texture: every part still shows the
        // texture it started with.
        Assert.Equal(textures, parts.Select(p => p.material.mainTexture));
    }

    [Fact]
    public void PlacerFollowsTheMousePlacesTheChosenPrefabAndCyclesTheChoice()
    {
        CameraAt(Vector3.zero);
        Box(new Vector3(0, 0, 10), new Vector3(20, 20, 1));
        var placer = new GameObject("Placer").AddComponent<Raycast>();
        (placer.moveThis, placer.createThis) = (new GameObject("Marker"), new[] { new GameObject("A"), new GameObject("B") });
        placer.writeThis = placer.gameObject.AddComponent<GUIText>();
        // The centre of the screen sends the camera ray straight down +z, onto the box face at z =
        // 9.5.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        EngineLoop.Step();
        // The marker follows the hit point, and the label shows the selected index, which starts
        // at 0.
        Assert.Equal((new Vector3(0, 0, 9.5f), "0"), (placer.moveThis.transform.position, placer.writeThis.text));
        Input.SetMouseButton(0, true);
        EngineLoop.Run(0.05f);
        Input.SetMouseButton(0, false);
        // Holding the button for 0.05 s must place exactly one copy of prefab A, and it must sit
        // at the hit point.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "A(Clone)" && t.position == new Vector3(0, 0, 9.5f));
        Input.Press("space");
        EngineLoop.Step();
        Assert.Equal((1, "1"), (placer.selected, placer.writeThis.text));
        // Time is advanced between key presses so that each press is a separate event before the
        // next key is tested.
        EngineLoop.Run(0.2f);
        Input.Press(KeyCode.UpArrow);
        EngineLoop.Step();
        Assert.Equal(0, placer.selected);
        EngineLoop.Run(0.2f);
        Input.Press(KeyCode.DownArrow);
        EngineLoop.Step();
        Assert.Equal((1, "1"), (placer.selected, placer.writeThis.text));
    }

    [Fact]
    public void MinimapExampleCreatesAnItemWhereTheMouseRayHitsAndShakes()
    {
        CameraAt(Vector3.zero);
        Box(new Vector3(0, 0, 10), new Vector3(2, 2, 1));
        var host = new GameObject("MiniMapExample");
        var map = new GameObject("MiniMap").AddComponent<bl_MiniMap>();
        host.AddComponent<bl_MMExampleManager>().MiniMaps = new[] { map };
        host.AddComponent<bl_CreateItemExample>();
        EngineLoop.Step();
        // The screen corner is outside the 2 by 2 box, so the ray misses and no minimap item may
        // be created.
        Input.mousePosition = Vector3.zero;
        Input.Press("Fire1");
        EngineLoop.Step();
        Assert.Empty(map.Items);
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        Input.Press("Fire1");
        EngineLoop.Step();
        Assert.Equal(new Vector3(0, 0, 9.5f), map.Items.Single().transform.position);
        Input.Press(KeyCode.H);
        EngineLoop.Step();
        // Pressing H shakes the map away from the origin. Within 0.5 s it must settle back to
        // exactly zero.
        Assert.NotEqual(Vector3.zero, map.transform.position);
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.zero, map.transform.position);
    }

    [Fact]
    public void WavingGrassMovesItsOwnMaterialsWaveVector()
    {
        var shared = new Material();
        // The w component of 10 must survive the animation, and the shared material must keep x at
        // 0. Only the renderer's own material copy moves.
        shared.SetVector("_WaveAndDistance", new Vector4(0, 0, 0, 10));
        var grass = new GameObject("Grass").AddComponent<Renderer>();
        grass.sharedMaterial = shared;
        grass.gameObject.AddComponent<WavingAnimation>();
        EngineLoop.Run(1);
        var wave = grass.material.GetVector("_WaveAndDistance");
        Assert.True(wave.x > 0 && wave.y < 0 && wave.w == 10);
        Assert.Equal(0, shared.GetVector("_WaveAndDistance").x);
    }

    [Fact]
    public void DelayedActivationActivatesTheObjectAfterTheDelay()
    {
        var target = new GameObject("Target");
        var child = new GameObject("Child");
        child.transform.SetParent(target.transform);
        child.SetActive(false);
        target.SetActive(false);
        // The child was deactivated on its own. The final assertion therefore needs the activation
        // to reach the child as well, not only the target.
        new GameObject("Delay").AddComponent<activateWithDelay>().activateThis = target;
        // 1.9 s is too early and 2.1 s is late enough, so the delay falls between those two times.
        EngineLoop.Run(1.9f);
        Assert.False(target.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(target.activeSelf && child.activeInHierarchy);
    }

    [Fact]
    public void ZombieDataAssetsHoldTheirValues()
    {
        // Data assets made with CreateInstance must keep plain field values, including references
        // to other assets and GameObjects.
        var speed = ScriptableObject.CreateInstance<Zombie_AnimationSpeed>();
        speed.walk = 1.5f;
        var roar = ScriptableObject.CreateInstance<Zombie_Roar>();
        (roar.radiusMaxLimit, roar._roarSounds) = (20, ScriptableObject.CreateInstance<Zombie_Sounds>());
        var blood = ScriptableObject.CreateInstance<Zombie_bloodPrefabs>();
        blood.deathParticle = new GameObject("Death");
        Assert.Equal((1.5f, 20f, "Death"), (speed.walk, roar.radiusMaxLimit, blood.deathParticle.name));
        Assert.NotNull(roar._roarSounds);
    }
}
