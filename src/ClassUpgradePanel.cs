/*
 * Offers class upgrade buttons when the tank reaches a new tier and swaps in the chosen class's
 * view. OnNewTier fills Root with one button per next class from Hierarchy, and a tier that
 * arrives while the panel is open is only counted. Clicking a button rebuilds the tank's view,
 * hides the panel and replays one counted tier so that the next choice appears.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ClassUpgradePanel : MonoBehaviour
{
    public TankController TankController;
    public IHierarchy Hierarchy;
    public Transform Root;
    public TankIcons TankIcons;
    public ClassUpgradeButton ButtonPrefab;
    public TankViewFactory Factory;

    public Instantiator Instantiator;
    
    /// <summary>
    /// Counts tiers reached while the panel was open. Two quick tiers from Simple show four buttons
    /// and leave this at 1, so after Twin is picked the panel reopens with TripleShot and
    /// TwinFlank.
    /// </summary>
    private int tiersInMemory;

    public void OnNewTier(Level level)
    {
        if (gameObject.activeSelf)
        {
            tiersInMemory++;
            return ;
        }
        var nextTanks = Hierarchy.GetNextFor(TankController.Type);
        // If the current class has no further upgrades, the panel stays hidden and the tier is not
        // counted.
        if (nextTanks != null && nextTanks.Length > 0)
        {
            gameObject.SetActive(true);

            foreach (var type in nextTanks)
            {
                AddButton(type);
            }
        }
    }

    private void AddButton(TankType.Types type)
    {
        var go = Instantiate(ButtonPrefab.gameObject);
        go.transform.SetParent(Root, false);
        go.transform.localScale = Vector3.one;
        var button = go.GetComponent<ClassUpgradeButton>();
        button.Type = type;
        button.Sprite = TankIcons.GetSpriteFor(type);
        // The lambda captures this call's type parameter, so each button reports its own class.
        button.Button.onClick.AddListener(() => OnTypeClicked(type));
    }

    public void OnTypeClicked(TankType.Types type)
    {
        // The old view is detached before it goes to Instantiator.Destroy, so it no longer sits
        // under the tank when the new view is attached.
        TankController.TankView.transform.parent = null;
        Instantiator.Destroy(TankController.TankView.gameObject);
        var tankView = Factory.CreateTank(type, TankController.Skills);
        TankController.TankView = tankView;
        // Setting Type raises TypeChanged, and by then TankView already refers to the new view.
        TankController.Type = type;
        // The proxies on the new view are wired straight to this tank's controller, health and
        // rigidbody.
        tankView.GetComponentInChildren<TankControllerProxy>().tankController = TankController;
        foreach (var weapon in tankView.Weapons)
        {
            weapon.Owner = TankController;
            weapon.Initialize();
        }
        tankView.GetComponentInChildren<HealthProxy>().health = TankController.Health;
        tankView.GetComponentInChildren<RigidbodyProxy>().RB = TankController.GetComponent<Rigidbody2D>();
        tankView.transform.parent = TankController.transform;
        tankView.transform.localRotation = Quaternion.identity;
        tankView.transform.localPosition = Vector3.zero;
        tankView.transform.localScale = Vector3.one;
        TankController.StatsView.SetType(type.ToString());
        DestroyChildren(Root);
        gameObject.SetActive(false);
        CheckTiersInMemory();
        GoogleAnalytics.instance.LogEvent("TankUpgradeClass", type.ToString());
    }

    private void DestroyChildren(Transform target)
    {
        var count = target.childCount;
        // Loops backwards because each detach removes a child from the list. Detaching also
        // empties Root at once, although Destroy only completes at the end of the frame.
        for (int i = count - 1; i >= 0; i--)
        {
            var child = target.GetChild(i);
            child.parent = null;
            Destroy(child.gameObject);
        }
    }

    private void CheckTiersInMemory()
    {
        if (tiersInMemory > 0)
        {
            tiersInMemory--;
            // OnNewTier never reads its level argument, so null is enough here.
            OnNewTier(null);
        }
    }
}
