using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static: tests run one at a time, each from a fresh state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game
{
    protected Game()
    {
        EngineLoop.Reset();
        Debug.enabled = false;
        Level_Manager.levels = Level_Manager.vehicle = Level_Manager.character = Level_Manager.weapons = 0;
        Level_Manager.levelslection = false;
        Scenes.Register();
    }

    protected static T Find<T>() => Object.FindObjectOfType<T>();

    // Loads a scene as the engine does, then runs its first frame (Start and Update).
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.Step();
        EngineLoop.Step();
    }

    protected static UI_Handler Menu()
    {
        Load("MainMenu");
        return Find<UI_Handler>();
    }

    protected static Level_Manager Level(int level)
    {
        Level_Manager.levels = level;
        Load("Gameplay");
        return Level_Manager.instance;
    }

    protected static Camera CameraAt(Vector3 position, int mask = -1)
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = position;
        camera.cullingMask = mask;
        return camera;
    }
}
