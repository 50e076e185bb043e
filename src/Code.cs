using UnityEngine;

/// <summary>
/// The script that a button, a board block, a map object or a board runs: makes a board, sends a
/// message, opens a menu and loads a scene, each where it is set.
/// </summary>
public class Code : MonoBehaviour
{
	public GameObject[] ObjectLib;
	/// <summary>
	/// Name of the object that gets Message; empty sends it up from this object through its parents.
	/// </summary>
	public string Target;
	public string Message;
	public string Menu;
	public string Text;
	public string Level;
	/// <summary>
	/// Board step at which WorkIt runs the script; 0 never.
	/// </summary>
	public int Step;
	
	public void UseIt()
	{
		if(ObjectLib.Length > 0 && ObjectLib[0])
		{
			Game.it.CloseMenu();
			
			Game.Last = Instantiate(ObjectLib[0]);
			Game.Last.name = ObjectLib[0].name;
			Vector3 _cam = Camera.main.transform.position;
			Game.Last.transform.position = new Vector3(_cam.x, _cam.y, 0);
		}
		
		if(!Game.isEmpty(Message))
		{
			if(Game.isEmpty(Target))
			SendMessageUpwards(Message, Text, SendMessageOptions.DontRequireReceiver);
			else
			{
				GameObject _target = GameObject.Find(Target);
				if(_target) _target.SendMessage(Message, Text, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		if(!Game.isEmpty(Menu))
		Game.it.OpenMenu(Menu, Text);
		
		if(!Game.isEmpty(Level))
		Game.it.LoadLEVEL(Level);
	}
	
	void PressIt()
	{
		UseIt();
	}
	
	public void WorkIt(int steps, int stepsLeft)
	{
		if(Step > 0 && steps == Step)
		UseIt();
	}
}
