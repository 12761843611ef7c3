// A plain stand-in for Mesh Combine Studio's MeshCombiner, which combines meshes for the renderer: it only logs what it
// finds under each parent that it would combine.
using System.Linq;
using UnityEngine;

namespace MeshCombineStudio
{
   public class MeshCombiner : MonoBehaviour
   {
      public SearchOptions searchOptions = new SearchOptions();

      public class SearchOptions
      {
         public GameObject[] parentGOs;
      }

      public void CombineAll(bool useSearchConditions)
      {
         foreach (GameObject parentGO in searchOptions.parentGOs)
         {
            var found = parentGO.transform.GetComponentsInChildren<Transform>(false).Skip(1).Select(t => t.name);
            Debug.Log("Combine under " + parentGO.name + ": " + string.Join(", ", found) + " (search conditions " + (useSearchConditions ? "used" : "not used") + ")");
         }
      }
   }
}
