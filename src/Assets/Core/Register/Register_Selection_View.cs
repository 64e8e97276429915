/*
 * Declares an empty View subclass that adds nothing to View.
 */
using UnityEngine;

public class Register_Selection_View : View 
{
}
