/*
 * Keeps per-unit kill and death tallies plus a team score list, and raises UnityEvents when they
 * change. A unit's entry is created the first time it scores or dies, so units need no separate
 * registration step. Team scores are replaced as a whole through the setter, and that assignment
 * is what raises the team event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    public class ScoreData
    {
        public virtual TeamScoreChangeEvent onTeamScoreChanged => _onTeamScoreChanged;
        public virtual UnitScoreChangeEvent onUnitScoreChanged => _onUnitScoreChanged;
        public virtual UnitScoreChangeEvent onUnitKill => _onUnitKill;
        public virtual UnitScoreChangeEvent onUnitDeath => _onUnitDeath;
        public List<UnitScoreData> unitScoreList => _unitScoreList;
        /// <summary>
        /// Assigning a new list raises onTeamScoreChanged with it; adding to or editing the current
        /// list in place raises nothing.
        /// </summary>
        public List<ScoreChangeStruct> teamScoreList
        {
            get { return _teamScoreList; }
            set
            {
                _teamScoreList = value;
                onTeamScoreChanged.Invoke(value);
            }
        }
        private List<UnitScoreData> _unitScoreList;
        private List<ScoreChangeStruct> _teamScoreList;

        private TeamScoreChangeEvent _onTeamScoreChanged = new TeamScoreChangeEvent();
        private UnitScoreChangeEvent _onUnitScoreChanged = new UnitScoreChangeEvent();
        private UnitScoreChangeEvent _onUnitKill = new UnitScoreChangeEvent();
        private UnitScoreChangeEvent _onUnitDeath = new UnitScoreChangeEvent();

        public ScoreData()
        {
            _unitScoreList = new List<UnitScoreData>();
            _teamScoreList = new List<ScoreChangeStruct>();
        }

        /// <summary>
        /// Does not check for an existing entry; callers look one up with FindUnitScore first,
        /// which keeps at most one entry per unit number.
        /// </summary>
        protected UnitScoreData AddNewScoreData(int unitNo)
        {
            UnitScoreData data = new UnitScoreData(unitNo);
            _unitScoreList.Add(data);

            return data;
        }

        /// <summary>
        /// onUnitScoreChanged fires before onUnitKill, and both receive the already updated entry.
        /// </summary>
        public void KillCountUp(int unitNo)
        {
            UnitScoreData data = FindUnitScore(unitNo);
            if (data.IsNull())
            {
                data = AddNewScoreData(unitNo);
            }

            data.KillCountUp();
            onUnitScoreChanged.Invoke(data);
            onUnitKill.Invoke(data);
        }

        /// <summary>
        /// Only the victim's entry changes; the attacker's kill has to be counted through
        /// KillCountUp. For example, DeathCountUp(3, 7) for a unit 3 with no entry yet creates one
        /// with deathCount 1 and lastKillerUnitNo 7.
        /// </summary>
        public void DeathCountUp(int deathUnitNo, int atkUnitNo)
        {
            UnitScoreData data = FindUnitScore(deathUnitNo);
            if (data.IsNull())
            {
                data = AddNewScoreData(deathUnitNo);
            }

            data.DeathCountUp(atkUnitNo);
            onUnitScoreChanged.Invoke(data);
            onUnitDeath.Invoke(data);
        }

        /// <summary>
        /// Returns null when the unit has not yet scored or died.
        /// </summary>
        public UnitScoreData FindUnitScore(int unitNo)
        {
            return _unitScoreList.Find(score => score.unitNumber == unitNo);
        }

        public class TeamScoreChangeEvent : UnityEvent<List<ScoreChangeStruct>>
        {
        }

        public class UnitScoreChangeEvent : UnityEvent<UnitScoreData>
        {
        }
    }

    public class UnitScoreData
    {
        public int unitNumber { get; protected set; }
        public int deathCount { get; protected set; }
        public int killCount { get; protected set; }
        /// <summary>
        /// Stays 0 until the first death and is overwritten on each death, so it holds only the
        /// most recent killer.
        /// </summary>
        public int lastKillerUnitNo { get; protected set; }

        public UnitScoreData(int unitNumber)
        {
            this.unitNumber = unitNumber;
            this.deathCount = 0;
            this.killCount = 0;
            this.lastKillerUnitNo = 0;
        }

        public void KillCountUp()
        {
            killCount++;
        }

        public void DeathCountUp(int killerUnitNo)
        {
            deathCount++;
            lastKillerUnitNo = killerUnitNo;
        }
    }
}
