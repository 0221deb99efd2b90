/*
 * Holds only a private Name property, which no other type can read or set.
 */
using UnityEngine;

public class Descriptor
{
	private string Name{ get; set; }

}
