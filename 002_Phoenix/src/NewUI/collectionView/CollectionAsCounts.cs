using UnityEngine;
using phoenix.collectionView;


public class CollectionAsCounts : MonoBehaviour{
}
