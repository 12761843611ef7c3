/*
 * On start, points the mesh combiner's search at the assigned parent objects and combines
 * everything under them, passing whether search conditions apply.
 */
using UnityEngine;

namespace MeshCombineStudio
{
   public class CombineRuntime : MonoBehaviour
   {
      public MeshCombiner meshCombiner;
      public GameObject[] gos;

      public bool useSearchConditions = true;

      //-------------------------------------------------------------------------------------------------------
      #region CombineOnStart
      void Start()
      {
         Combine();
      }

      void Combine()
      {
         meshCombiner.searchOptions.parentGOs = gos;

         meshCombiner.CombineAll(useSearchConditions);
      }
      #endregion
   }
}
