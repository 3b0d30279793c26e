/*
 * Each enable hides all listed objects and shows the next non-null one, cycling in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICarousel : MonoBehaviour
{
    public List<GameObject> objs;

    int num = -1;

    private void OnEnable()
    {
        objs.ForEach(o => 
        {
            if (o != null)
                o.SetActive(false);
        });
        GetRandomFormList().SetActive(true);
    }

    GameObject GetRandomFormList()
    {
        var enumerable = objs.Where((o) => o != null);
        num++;
        // num starts at -1, so with three entries successive enables show 0, 1, 2, 0 and so on; at
        // least one non-null entry is needed.
        return enumerable.ElementAt(Mathf.FloorToInt(Mathf.Repeat(num, enumerable.Count())));
    }
}
