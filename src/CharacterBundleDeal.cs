/*
 * Deal asset creatable from the Deals menu; it adds nothing, so it keeps DealBase's no-op,
 * inactive defaults.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Deals/CharacterBundleDeal")]
public class CharacterBundleDeal : DealBase
{

}
