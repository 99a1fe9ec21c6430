/*
 * Window module with no behavior of its own beyond the base class.
 */
using UnityEngine;

public class ModuleEmpty : WindowModule {
	
}
