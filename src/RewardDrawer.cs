/*
 * Shows one kind of mission reward (an icon plus a quantity) and can play a reveal animation for
 * it. Configure picks the amount that matches rewardType, hides the drawer when there is nothing
 * to show, and for mech fragments builds a blue-tinted mech thumbnail. When prepareAnimation is
 * set, the visuals start at scale zero, and Animate later pops them in after a delay and fires
 * onAnimDone one second after that.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardDrawer : MonoBehaviour
{
    public RewardType rewardType;
    public Image icon;
    public Text quantity;

    public Action onAnimDone;

    /// <summary>
    /// Only positive amounts produce text, so a zero reward leaves qty empty and the drawer
    /// disabled. For fragments, only the first entry in the list is shown.
    /// </summary>
    public void Configure(MissionConfig.Rewards rewards, bool prepareAnimation = false)
    {
        string qty = string.Empty;

        switch (rewardType)
        {
            case RewardType.CommanderExp:
                if(rewards.commanderXP > 0)
                    qty = rewards.commanderXP.ToString();
                break;
            case RewardType.SoftCoin:
                if (rewards.softCoins > 0)
                    qty = rewards.softCoins.ToString();
                break;
            case RewardType.HardCoin:
                if (rewards.hardCoins > 0)
                    qty = rewards.hardCoins.ToString();
                break;
            case RewardType.MechCoin:
                if (rewards.mechCoins > 0)
                    qty = rewards.mechCoins.ToString();
                break;
            case RewardType.MechFragment:
                if (rewards.fragments.Count > 0)
                    qty = rewards.fragments[0].amount.ToString();
                break;
        }

        gameObject.SetActive(!string.IsNullOrEmpty(qty)); // the simple rewards are all the same, they only change the text (and the icon but that does not change in any level) 

        if (!gameObject.activeSelf)
            return;

        quantity.text = qty;

        if(rewardType == RewardType.MechFragment) // special fragment visuals
        {
            // Old thumbnails under the pivot are hidden before a new pooled one is added, so a
            // reused drawer shows only the current mech.
            Transform mechImageTrans = transform.Find("Mech_Icon_Pivot");
            foreach (Transform child in mechImageTrans)
                child.gameObject.SetActive(false);

            GameObject thumbnailObj = PoolManager.Get(Warrior.GetIconPrefab(rewards.fragments[0].mechType), mechImageTrans.transform.position, mechImageTrans.transform.rotation);
            thumbnailObj.transform.SetParent(mechImageTrans);
            thumbnailObj.transform.localScale = Vector3.one;



            // Reparenting the pivot under the icon makes the thumbnail follow the icon's scale
            // animation.
            if (prepareAnimation)
                mechImageTrans.transform.parent = icon.transform;

            Image mechIcon = thumbnailObj.GetComponentInChildren<Image>();
            if (mechIcon.material.GetColor("_Color") != WarRobotsTools.ThumbnailBlue) // now we set the blue uniform
            {
                // The material is copied before it is recoloured, so the tint does not change
                // other images that share the original material.
                mechIcon.material = new Material(mechIcon.material);
                mechIcon.material.SetColor("_Color", WarRobotsTools.ThumbnailBlue);
            }

        }

        if (prepareAnimation)
        {
            icon.transform.localScale = Vector3.zero;
            quantity.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// onAnimDone is cleared here, so a listener must be attached after calling Animate to receive
    /// the callback fired at delay + 1 seconds.
    /// </summary>
    public void Animate(float delay = 0f)
    {
        onAnimDone = null;

        WarRobotsBlackboard.Instance.DoAfterSeconds(delay, () =>
        {
            icon.transform.localScale = Vector3.one;
            // The quantity grows to 1.5x over 0.2 s and then settles back to 1x over 0.1 s.
            quantity.transform.DOScale(Vector3.one * 1.5f, .2f).OnComplete(() => { quantity.transform.DOScale(Vector3.one, .1f); });

            SoundManager.Play(GameFSM.Instance.ui.rewardExplossionFx);
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
            {
                particle.gameObject.SetActive(true);

                if(particle.gameObject.name == "ThumbnailParticlesCurrencies") // we cant set start delays to particles
                    particle.transform.DOLocalMoveY(18.5f, 1f, false);
            }
        });

        WarRobotsBlackboard.Instance.DoAfterSeconds(delay + 1f, () =>
        {
            onAnimDone.SafeInvoke();
        });
    }

} 
