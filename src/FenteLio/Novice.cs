/*
 * Singleton component holding a local tutorial object, a tutorial action and a list of step
 * numbers. isShow is static, so every instance shares it.
 */
using System.Collections.Generic;
using UnityEngine;

using FenteLio;
using DG.Tweening;
namespace FenteLio
{
    /// <summary>
    /// 新手引导
    /// </summary>
    public class Novice : SingleMonoBehaviour<Novice>
    {
        public LocalNovice localNoice;  //本地新手.
        public NoviceAction noviceAction;

        public List<int> steps;
        public static bool isShow = false;
        protected override void Awake()
        {
            base.Awake();
        }

        public void CheckNovice(int index)
        {

        }
    }
}
