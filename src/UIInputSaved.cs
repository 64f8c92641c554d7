/*
 * Subclass of NGUI's UIInput that adds nothing and behaves just as UIInput does.
 */
using UnityEngine;


public class UIInputSaved : UIInput
{
}
