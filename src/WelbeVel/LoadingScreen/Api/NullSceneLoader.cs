/*
 * Do-nothing ISceneLoader: it loads no scenes, reports zero scenes and index 0, names the loaded
 * level "NullSceneLoader", and hands back a fresh AsyncOperation not tied to any load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelbeVel.LoadingScreen.Api {
    public class NullSceneLoader : ISceneLoader {

        public NullSceneLoader () {

        }

        public int LevelCount() {
            return 0;
        }

        public int LoadedLevelIndex() {
            return 0;
        }

        public string LoadedLevelName() {
            return "NullSceneLoader";
        }

        public void LoadScene(int index, LoadMode loadMode) {

        }

        public void LoadScene(string name, LoadMode loadMode) {

        }

        public AsyncOperation LoadSceneAsync(int index, LoadMode loadMode) {
            // A new AsyncOperation is returned on each call, and no load is started.
            return new AsyncOperation();
        }

        public AsyncOperation LoadSceneAsync(string name, LoadMode loadMode) {
            return new AsyncOperation();
        }
    }
}
