/*
 * GridCenter subclass for the battle that adds nothing of its own.
 */
using UnityEngine;

public class BattleGridCenter : GridCenter
{

}
