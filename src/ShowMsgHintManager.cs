/*
 * Declares an empty singleton class with no members of its own.
 */
using UnityEngine;

public class ShowMsgHintManager : Singleton<ShowMsgHintManager>
{

}
