using UnityEngine;
using System.Collections;

/// <summary>
/// The 1001 building; makes one worker at a time while people made or in the making are under the limit.
/// </summary>
public class commandcenter : building
{
    public bool createpeople;

    public void createpeoplestart()
    {
        if (cameracenter.Instance.temppeople < cameracenter.Instance.data.peoplelimit)
        {
            cameracenter.Instance.temppeople++;
            createpeople = true;
            StartCoroutine(create());
        }
    }

    IEnumerator create()
    {
        yield return new WaitForSeconds(3f);
        cameracenter.Instance.setpeople(cameracenter.Instance.data.people + 1, cameracenter.Instance.data.peoplelimit);
        createpeople = false;
    }
}
