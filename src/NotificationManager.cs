/*
 * Drives three kinds of on-screen feedback: a stack of item pickup notices, delayed experience
 * popups, and a look-at readout. The readout shows the name, icon and hp of the object in front of
 * the camera, together with an action button. Update runs the look-at check, advances the notice
 * scroll and decays the XP cooldown each frame. Pickup notices are stacked 60 units apart with at
 * most three visible; every two seconds the whole stack slides up 60 units and the top notice is
 * removed. The action button calls whatever InteractingItem the last look-at check found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival
{
    public class NotificationManager : MonoBehaviour
    {
        private static NotificationManager instance;
        public Notification not_prefab;
        public XpNotification xpnot_prefab;
        public RectTransform rect_first_pos;
        public RectTransform xp_first_pos;
        float xp_cd;
        public Text current_xp_text;
        Vector3 first_position;
        List<Notification> not_list = new List<Notification>();
        List<XpNotification> xp_not_list = new List<XpNotification>();
        int step = 56;
        int posX = -96;
        float step_timer;
        public Transform GameCanvas;
        public Image im_desc;
        public Text t_desc;
        float d_timer;
        RaycastHit hit;
        float desc_active_time;
        bool desc_is_active;
        /// <summary>
        /// The look-at ray tests layers 9, 10 and 13 only; other colliders are ignored.
        /// </summary>
        LayerMask layermask = 1 << 9 | 1 << 10 | 1 << 13;
        public Image TargetHpBar;
        public Image TargetIcon;
        public Button b_item_action;
        public GameObject b_item_action_bg;
        Player player;
        InteractingItem interactingItem;
        public List<Sprite> interactingItemSprites;

        public static NotificationManager Instance
        {
            get
            {
                return instance;
            }

        }

        void Awake()
        {
            instance = this;
            first_position = rect_first_pos.localPosition;
        }

        // Start is called before the first frame update
        void Start()
        {
            player = GameManager.Instance.player;
        }

        // Update is called once per frame
        void Update()
        {
            Desc();
            NotStep();
            if(xp_cd > 0)
            {
                xp_cd -= Time.deltaTime;
            }
        }

        public void ShowTaskNot()
        {
            GUIManager.Instance.TaskNotification();
        }

        public void ItemNotification(ItemType itemType, int count)
        {
            Vector3 pos;
            if (not_list.Count == 0)
            {
                pos = first_position;
                // The scroll timer is started only when the stack is empty; while notices remain,
                // INotMove restarts it.
                step_timer = 2f;
            }
            else
            {

                pos = new Vector3(first_position.x, not_list[not_list.Count - 1].transform.localPosition.y - step, 0);

            }
            Notification newNot = Instantiate(not_prefab, rect_first_pos);

            // The offset computed above is replaced here: each new notice sits 60 units below the
            // previous one, e.g. the third at -120, wherever a running scroll has lifted it.
            pos = newNot.transform.localPosition;
            if (not_list.Count > 0)
            {
                pos.y = not_list[not_list.Count - 1].transform.localPosition.y - 60;
            }
            newNot.transform.localPosition = pos;
            not_list.Add(newNot);
            newNot.image.sprite = ItemManager.Instance.GetItemInfo(itemType).sprite;

            newNot.text.text = ItemManager.Instance.GetItemInfo(itemType).name + "  x" + count.ToString();
            if (ItemManager.Instance.GetItemInfo(itemType).lname.Length >= (int)LocalizationManager.Instance.language + 1)
            {
                newNot.text.text = ItemManager.Instance.GetItemInfo(itemType).lname[(int)LocalizationManager.Instance.language] + "  x" + count.ToString();
            }
            else
            {
                newNot.text.text = ItemManager.Instance.GetItemInfo(itemType).name + "  x" + count.ToString();
            }

            // Only the first three notices are shown; the fourth and later wait hidden until the
            // stack scrolls.
            if (not_list.Count > 3)
            {
                newNot.SetActive(false);
            }
        }


        void NotStep()
        {
            if (step_timer > 0)
            {
                step_timer -= Time.deltaTime;
                if (step_timer <= 0)
                {
                    StartCoroutine(INotMove());

                }
            }
        }

        IEnumerator INotMove()
        {
            // Twenty fixed steps of 3 units lift every notice 60 units, matching the spacing, so
            // the second notice ends where the first began.
            for (int i = 0; i < 20; i++)
            {
                for (int j = 0; j < not_list.Count; j++)
                {
                    Vector3 lpos = not_list[j].transform.localPosition;
                    not_list[j].transform.localPosition = new Vector3(lpos.x, lpos.y + 3, lpos.z);
                }
                yield return new WaitForFixedUpdate();
            }
            not_list[0].Hide();
            not_list.RemoveAt(0);
            if (not_list.Count != 0)
            {
                step_timer = 2f;
                // After the removal, index 2 is the former fourth notice, which now becomes the
                // third visible one.
                if (not_list.Count >2)
                {
                    not_list[2].SetActive(true);
                }
            }
        }

        public void XpNotification(int value)
        {
            StartCoroutine(IWaitXp(value));
            // Each call adds 0.75 s of cooldown, which Update then decays.
            xp_cd += 0.75f;
        }

        /// <summary>
        /// StartCoroutine runs this up to the yield at once, so xp_cd is read before the caller
        /// adds 0.75. Three calls in one frame therefore wait 0, 0.75 and 1.5 s, showing the popups
        /// one after another. Leftovers of 0.04 s or less count as no wait.
        /// </summary>
        IEnumerator IWaitXp(int value)
        {
            var wt = 0f;
            if (xp_cd > 0.04)
            {
                wt = xp_cd;
            }
            yield return new WaitForSeconds(wt);
            XpInstantiate(value);
        }

        void XpInstantiate(int value)
        {
            XpNotification newNot = Instantiate(xpnot_prefab, xp_first_pos);
            newNot.SetValue(value);
            // The experience is applied when the popup appears, not when XpNotification is called.
            player.SetExp(value);
        }

        public void ShowDescription(DescriptionObject descObj)
        {
            im_desc.gameObject.SetActive(true);
            t_desc.text = descObj.GetName();
            TargetIcon.sprite = descObj.GetSprite();
            desc_active_time = 1f;
            desc_is_active = true;

        }

        public void HideDescription()
        {
            im_desc.gameObject.SetActive(false);
            // While the player has a mount, the target and button stay, so the ride can still be
            // ended.
            if (player.current_mount == null)
            {
                interactingItem = null;
                b_item_action_bg.SetActive(false);
            }
        }

        void Desc()
        {
            d_timer -= Time.deltaTime;
            // The raycast runs only every 0.16 s, not every frame.
            if (d_timer <= 0)
            {
                if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 3, layermask))
                {
                    DescriptionObject dobj = hit.collider.gameObject.GetComponentInParent<DescriptionObject>();
                    if (dobj != null)
                    {
                        // Hits from 2 to 3 units away are found but ignored, so the readout needs
                        // the object within 2 units.
                        if (hit.distance < 2)
                        {
                            ShowDescription(dobj);
                            ChangeHpValue(dobj.GetHp());
                            // The InteractingItem is looked up on the object returned by gObject,
                            // not on the collider that was hit.
                            interactingItem = dobj.gObject().GetComponent<InteractingItem>();
                            if (interactingItem != null)
                            {
                                if (GUIManager.Instance.gameMod == GAMEMOD.GAME)
                                {
                                    if (interactingItem.IsActive())
                                    {
                                        b_item_action_bg.SetActive(true);
                                        // The sprite list is indexed by the InteractingType value,
                                        // so it needs one entry per type in enum order.
                                        b_item_action.image.sprite = interactingItemSprites[(int)interactingItem.GetInteractingType()];
                                    }
                                    else
                                    {
                                        b_item_action_bg.SetActive(false);
                                    }
                                }
                                else
                                {
                                    b_item_action_bg.SetActive(false);
                                }
                            }
                            else
                            {
                                b_item_action_bg.SetActive(false);
                            }

                        }
                    }
                                      

                }
                d_timer = 0.16f;
            }
            // Each qualifying hit resets desc_active_time to 1 s, so the readout hides about a
            // second after the object leaves view.
            if (desc_is_active)
            {
                desc_active_time -= Time.deltaTime;
                if (desc_active_time <= 0)
                {
                    desc_is_active = false;
                    HideDescription();
                }
            }
        }

        public void ItemDoAction()
        {
            if (interactingItem != null)
            {
                interactingItem.DoAction();
                // The button is hidden after use; the next look-at check shows it again with the
                // item's new type, for example Exit after mounting a boat.
                b_item_action_bg.SetActive(false);
            }
        }

        public void ChangeHpValue(float hp)
        {
            TargetHpBar.fillAmount = hp;
        }


    }
}
