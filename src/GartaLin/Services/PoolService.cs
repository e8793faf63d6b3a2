/*
 * Pooled copies are keyed by the original's name, the key shared by both dictionaries. Register
 * must come before Fetch for that name, because the dictionary indexers throw on an unknown key. A
 * copy counts as free only while its object is inactive.
 */
using System.Collections.Generic;
using UniRx;
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin.Services
{
    /// <summary>
    /// Inactive copies of registered originals, kept under this service so they outlive scene
    /// loads. Fetch activates one (making another when all are out), Release deactivates it, and a
    /// scene's unload releases them all.
    /// </summary>
    public class PoolService : SystemServiceMonoBehavior
    {
        private Dictionary<string, Component> originals = new Dictionary<string, Component>();
        private Dictionary<string, List<Component>> pools = new Dictionary<string, List<Component>>();

        public override void Setup()
        {
            base.Setup();
            this.OnEvent<SceneLoaderEvent>().Where(x => x.State == SceneState.Unloaded).Subscribe(x =>
            {
                foreach (List<Component> pool in pools.Values)
                {
                    pool.ForEach(Release);
                }
            });
        }

        public void Register(Component original, int count)
        {
            originals[original.name] = original;
            // Registering a name again starts a fresh list; copies made earlier stay under this
            // object but are never fetched again.
            pools[original.name] = new List<Component>();
            for (int i = 0; i < count; i++)
            {
                Create(original.name);
            }
        }

        public Component Fetch(string name)
        {
            // The first inactive copy is reused. With count 3 and all three active, a fourth copy
            // is made and stays in the pool.
            Component entity = pools[name].Find(x => !x.gameObject.activeSelf) ?? Create(name);
            entity.gameObject.SetActive(true);
            return entity;
        }

        public void Release(Component entity)
        {
            entity.gameObject.SetActive(false);
        }

        private Component Create(string name)
        {
            Component entity = Instantiate(originals[name]);
            entity.gameObject.SetActive(false);
            entity.transform.SetParent(transform);
            pools[name].Add(entity);
            return entity;
        }
    }
}
