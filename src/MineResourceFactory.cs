/*
 * Creates ore objects from a prefab through static calls that use the instance registered in
 * Start, so those calls need a factory whose Start has already run.
 */
using UnityEngine;

public class MineResourceFactory : MonoBehaviour
{
	protected static MineResourceFactory instance;
	public GameObject mineResourcesPrefab;

	public MineResourceFactory()
	{
	}

	// Use this for initialization
	void Start ()
	{
		instance = this;
	}
	
	public static MineResource CreateMineResource(MineResourceDescriptor descriptor, GameObject parent)
	{
		GameObject instance = CreateMineResourceGameObject(parent);
		MineResource mineResource = instance.GetComponent<MineResource>();
		mineResource.SetDescriptor(descriptor);
		return mineResource;
	}

	private static GameObject CreateMineResourceGameObject(GameObject parent)
	{
		// The local variable hides the static field, so the class-qualified name is needed here.
		GameObject instance = Instantiate(MineResourceFactory.instance.mineResourcesPrefab);
		instance.transform.parent = parent.transform;
		return instance;	
	}
}
