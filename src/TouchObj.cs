/*
 * Makes a touchable body part react to clicks. Update turns its SphereCollider on only while
 * UiManager.uiMg.camModeNum is 2. ClickAction runs only when UiManager.uiMg.move is disabled,
 * isCamMove is false and Manager.mg.isNade is false. It then picks a random expression and voice
 * by the object's name, and for some outcomes it adds experience.
 */
using UnityEngine;
using UnityEngine.UI;
using System; //Action used

public class TouchObj : MonoBehaviour
{
	private SphereCollider scl;
	
	void Awake()
	{
		scl = GetComponent<SphereCollider>();
	}
	
	void Update()
	{
		if(UiManager.uiMg.camModeNum == 2)
		{
			if(scl != null)
			{
				if(scl.enabled != true)
				{
					scl.enabled = true;
				}
			}
		}
		else
		{
			if(scl != null)
			{
				if(scl.enabled == true)
				{
					scl.enabled = false;
				}
			}
		}
	}
	
	public void ClickAction()
	{
			if(UiManager.uiMg.move.enabled == false && UiManager.uiMg.isCamMove == false)
			{
				if(Manager.mg.isNade == false)
				{
					//Bust
					//Head
					if(gameObject.name == "TouchObj_Bust")
					{		
						Manager.mg.NadeStart();

						// Range(0, 16) gives 0 to 15, so the happy result with 100 experience
						// comes about one click in 16. Otherwise one of the three reactions is
						// picked with equal odds.
						int randVal = UnityEngine.Random.Range(0, 16);

						if(randVal == 0)
							{
							//Happy
							AnimEmoSet(19, 8);
							
							//SE
							SoundManager.sdMg.VoicePlay(11, 1.0f);
							
							Manager.mg.AddExpStart(100);
							}
							else
							{

							int randVal2 = UnityEngine.Random.Range(0, 3);

								if(randVal2 == 0)
								{
									//Angry
									AnimEmoSet(27, 6);
									
									//SE
									SoundManager.sdMg.VoicePlay(8, 1.0f);
								}

								if(randVal2 == 1)
								{
									AnimEmoSet(18, 7);
									
									//SE
									SoundManager.sdMg.VoicePlay(9, 1.0f);
								}

								if(randVal2 == 2)
								{
									AnimEmoSet(3, 3);
									
									//SE
									SoundManager.sdMg.VoicePlay(10, 1.0f);
								}
							}
						}
				
					if(gameObject.name == "TouchObj_Head")
					{
	
							Manager.mg.NadeStart();
					
						//VoicePlay
						SoundManager.sdMg.VoicePlay(UnityEngine.Random.Range(1, 8), 1.0f);
						
						//ExpAdd
						int addExpValue = UnityEngine.Random.Range(15, 50);
						
						Manager.mg.AddExpStart(addExpValue);
						
						// addExpValue lies in 15 to 49, so exactly one branch runs. For example,
						// 35 fails > 40 and passes > 30, which gives the shy reaction. That
						// branch's voice plays on the shared voice source right after the random
						// one, so it replaces it.
						if(addExpValue > 40)
						{
							//Sleep
							AnimEmoSet(15, 2);
							
							//SE
							SoundManager.sdMg.VoicePlay(7, 1.0f);
						}
						else if(addExpValue > 30)
						{
							//Shy
							AnimEmoSet(29, 2);
							
							//SE
							SoundManager.sdMg.VoicePlay(5, 1.0f);
						}
						else if(addExpValue > 20)
						{
							//Blush
							AnimEmoSet(2, 1);
							
							//SE
							SoundManager.sdMg.VoicePlay(6, 1.0f);
						}
						else if(addExpValue > 10)
						{
							//Note						
							AnimEmoSet(18, 2);							
					
							//SE
							SoundManager.sdMg.VoicePlay(4, 1.0f);
						}
					}
				}
		}
	}

	private void AnimEmoSet(int animNum, int emoNum)
	{
		AnimatorController.animCon.SetInt("animation," + animNum);
        AnimatorController.animCon.SetTrigger("emo" + emoNum);
	}
	
}
