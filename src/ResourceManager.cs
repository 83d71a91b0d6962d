using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    /// <summary>
    /// Holds the scene's trees by index and records which of them were felled, for the save.
    /// </summary>
    public class ResourceManager : MonoBehaviour
    {
        private static ResourceManager instance;
        public static ResourceManager Instance
        {
            get
            {
                return instance;
            }
        }

        public List<Tree> trees = new List<Tree>();
        public List<int> felledTrees = new List<int>();

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            for (int i = 0; i < trees.Count; i++)
            {
                trees[i].SetId(i);
            }
        }

        public void RemoveTreeInIndex(int id)
        {
            felledTrees.Add(id);
        }
    }
}
