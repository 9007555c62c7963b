/*
 * ISceneLoader backed by Unity's SceneManager, which translates the project's LoadMode into
 * LoadSceneMode and reports on the active scene. Loads can be synchronous or asynchronous, by
 * scene name or by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelbeVel.LoadingScreen.Api {
    public class SceneLoader : ISceneLoader {

        public SceneLoader () {

        }

        public string LoadedLevelName() {
            return SceneManager.GetActiveScene().name;
        }

        public int LoadedLevelIndex() {
            return SceneManager.GetActiveScene().buildIndex;
        }

        public int LevelCount() {
            // sceneCount is the number of scenes currently loaded, not the number in the build
            // settings.
            return SceneManager.sceneCount;
        }

        public void LoadScene(string name, LoadMode loadMode) {
            // The two separate checks mean a LoadMode value other than Single or Additive loads
            // nothing.
            if (loadMode == LoadMode.Single) {
                SceneManager.LoadScene(name, LoadSceneMode.Single);
            }
            if(loadMode == LoadMode.Additive) {
                SceneManager.LoadScene(name, LoadSceneMode.Additive);
            }
        }

        public void LoadScene(int index, LoadMode loadMode) {
            if (loadMode == LoadMode.Single) {
                SceneManager.LoadScene(index, LoadSceneMode.Single);
            }
            if (loadMode == LoadMode.Additive) {
                SceneManager.LoadScene(index, LoadSceneMode.Additive);
            }
        }

        public AsyncOperation LoadSceneAsync(string name, LoadMode loadMode) {
            // Unlike LoadScene, any value other than Single falls through to Additive here.
            return loadMode == LoadMode.Single ? SceneManager.LoadSceneAsync(name, LoadSceneMode.Single) : SceneManager.LoadSceneAsync( name, LoadSceneMode.Additive);        
        }

        public AsyncOperation LoadSceneAsync(int index, LoadMode loadMode) {
            return loadMode == LoadMode.Single ? SceneManager.LoadSceneAsync(index, LoadSceneMode.Single) : SceneManager.LoadSceneAsync(index, LoadSceneMode.Additive);
        }
    }
}
