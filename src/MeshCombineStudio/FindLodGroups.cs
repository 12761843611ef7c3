/*
 * Logs the name of every LODGroup under this object, inactive ones included, followed by the
 * count, at start and in the editor as well.
 */
using UnityEngine;

namespace MeshCombineStudio
{
   [ExecuteInEditMode]
   public class FindLodGroups : MonoBehaviour
   {
      public bool find;

      //-------------------------------------------------------------------------------------------------------
      #region Find
      void Start()
      {
         FindLods();
      }

      void Update()
      {
         if(find)
         {
            // Resetting first makes ticking find run the search once, not every frame.
            find = false;
            FindLods();
         }
      }

      void FindLods()
      {
         LODGroup[] lodGroups = GetComponentsInChildren<LODGroup>(true);

         for(int i = 0; i < lodGroups.Length; i++)
            Debug.Log(lodGroups[i].name);

         Debug.Log("---------------------------------------------");
         Debug.Log("LODGroups found " + lodGroups.Length.ToString());
         Debug.Log("---------------------------------------------");
      }
      #endregion
   }
}
