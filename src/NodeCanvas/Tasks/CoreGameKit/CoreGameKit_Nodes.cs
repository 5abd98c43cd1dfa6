/*
 * Behaviour-graph tasks that drive CoreGameKit from NodeCanvas. Three actions call into a wave
 * spawner, a Killable or the static level settings, and each succeeds in the same call. One
 * condition reads a world variable's float and compares it with a value. The generic tasks act on
 * the agent component of the given type, and none keeps state between runs.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework.Internal;

using DarkTonic.CoreGameKit;

namespace NodeCanvas.Tasks.CoreGameKit
{

    [Category("CoreGameKit")]
    [Icon("CGT", true)]
    public class SpawnItem : ActionTask<WaveSyncroPrefabSpawner> {

        public BBParameter<int> spawnCount = 1;

        protected override string info {
            get { return "Spawn " + string.Format( "{0}", spawnCount ) + " Items"; }
        }

        protected override void OnExecute() {
			// The loop re-reads spawnCount.value on each test, and each item comes from a separate
			// SpawnOneItem call; a count of zero or below spawns nothing but still ends with
			// success.
			for (int i = 0; i < spawnCount.value; i++) {
				agent.SpawnOneItem ();
			}

            EndAction(true);
        }
    }

    [Category("CoreGameKit")]
    [Icon("CGT", true)]
    public class TakeDamage : ActionTask<Killable> {

        public BBParameter<int> damage = 1;

        protected override string info {
            get { return "Take " + string.Format( "{0}", damage ) + " Damage"; }
        }

        protected override void OnExecute() {
			agent.TakeDamage( damage.value );
            EndAction(true);
        }
    }

    [Category("CoreGameKit")]
    [Icon("CGT", true)]
    public class UnpauseWave : ActionTask {

        protected override void OnExecute() {
            DarkTonic.CoreGameKit.LevelSettings.UnpauseWave();            
            EndAction(true);
        }
    }

    [Icon("CGT", true)]
    [Category("CoreGameKit")]
    public class CheckWorldFloat : ConditionTask {

		public BBParameter<string> variableName;
		public CompareMethod operation;
		public BBParameter<float> value;
		/// <summary>
		/// Passed to OperationTools.Compare as its tolerance argument when the two floats are
		/// compared.
		/// </summary>
		[SliderField(0, 0.1f)] public float differenceThreshold = 0.05f;

        protected override string info {
            get { return string.Format( "WorldFloat {0}{1}{2}", variableName, OperationTools.GetCompareString(operation), value); }
        }

        protected override bool OnCheck() {
			// The variable is looked up by name on every check, so a changed name or world value
			// is seen on the next evaluation.
			float worldFloat = DarkTonic.CoreGameKit.WorldVariableTracker.GetWorldVariable (variableName.value).CurrentFloatValue;
			return OperationTools.Compare( worldFloat, value.value, operation, differenceThreshold);
        }
    }   
}
