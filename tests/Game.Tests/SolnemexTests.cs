using System.Collections.Generic;
using Solnemex.Extension.Standard;
using Solnemex.Tween;
using Solnemex.Tween.Value;
using UnityEngine;
using Xunit;
using ZENVITEC.UI;

namespace Game.Tests
{
	// The Solnemex base library (src/Solnemex): tweens and task groups driven frame by frame, IsNull on engine objects.
	[Collection("Engine")]
	public class SolnemexEngineTests
	{
		[Fact]
		public void Vector3TweenMovesFromStartToEndOverItsDurationThenFinishes()
		{
			EngineLoop.Reset();
			var tween = new GameObject("tween").AddComponent<Vector3Tween>();
			tween.startValue = Vector3.zero;
			tween.endValue = new Vector3(2f, 4f, 6f);
			tween.duration = 1f;
			var values = new List<Vector3>();
			tween.onTweenUpdate.AddListener(values.Add);

			EngineLoop.RunFrame(0.25f);
			EngineLoop.RunFrame(0.25f);
			Assert.Equal(new Vector3(1f, 2f, 3f), tween.currentValue);
			Assert.False(tween.isFinish);

			EngineLoop.RunFrame(0.25f);
			EngineLoop.RunFrame(0.25f);
			Assert.Equal(new Vector3(2f, 4f, 6f), values[values.Count - 1]);
			// A finished task removes itself at the end of its last frame.
			Assert.True(tween.IsNull());
		}

		[Fact]
		public void ReverseTweenRunsFromEndToStart()
		{
			EngineLoop.Reset();
			var tween = new GameObject("tween").AddComponent<FloatTweenTask>();
			tween.startValue = 2f;
			tween.endValue = 6f;
			tween.duration = 1f;
			tween.playDirection = PlayDirectionType.Reverse;

			EngineLoop.RunFrame(0.25f);
			Assert.Equal(5f, tween.currentValue);
		}

		[Fact]
		public void PushAnimationSlidesBothPanelsAndItsParallelTaskFinishesWithThem()
		{
			EngineLoop.Reset();
			var parent = new GameObject("parent").AddComponent<RectTransform>();
			parent.sizeDelta = new Vector2(800f, 600f);
			var outPanel = new GameObject("out").AddComponent<RectTransform>();
			var inPanel = new GameObject("in").AddComponent<RectTransform>();
			outPanel.SetParent(parent, false);
			inPanel.SetParent(parent, false);

			var task = AnimationManager.instance.PushAnimation(outPanel, inPanel, AnimationDirection.Left);
			var finished = false;
			task.onFinish.AddListener(t => finished = true);

			EngineLoop.RunFrame(0.05f);
			EngineLoop.RunFrame(0.05f);
			Assert.Equal(new Vector2(400f, 0f), inPanel.anchoredPosition);
			Assert.Equal(new Vector2(-400f, 0f), outPanel.anchoredPosition);
			Assert.False(finished);

			for(int i = 0; i < 4; i++)
			{
				EngineLoop.RunFrame(0.05f);
			}
			Assert.True(finished);
			Assert.Equal(Vector2.zero, inPanel.anchoredPosition);
			Assert.Equal(new Vector2(-800f, 0f), outPanel.anchoredPosition);

			// Pushed back up, both move up: the shown panel leaves through the top, the other comes in from below.
			AnimationManager.instance.PushAnimation(inPanel, outPanel, AnimationDirection.Top);
			EngineLoop.RunFrame(0.05f);
			EngineLoop.RunFrame(0.05f);
			Assert.Equal(new Vector2(0f, -300f), outPanel.anchoredPosition);
			Assert.Equal(new Vector2(0f, 300f), inPanel.anchoredPosition);
		}

		[Fact]
		public void OffsetTweenAddsItsOffsetsToThePositionItFindsAtAwake()
		{
			EngineLoop.Reset();
			var go = new GameObject("offset");
			go.SetActive(false);
			var rect = go.AddComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(100f, 0f);
			var tween = go.AddComponent<Solnemex.Tween.RectTransform.OffsetVector2>();
			tween.targetComponent = rect;
			tween.startValue = new Vector2(10f, 0f);
			tween.endValue = new Vector2(30f, 0f);
			tween.duration = 1f;

			go.SetActive(true);
			Assert.Equal(new Vector2(110f, 0f), rect.anchoredPosition);
			EngineLoop.RunFrame(0.5f);
			Assert.Equal(new Vector2(120f, 0f), rect.anchoredPosition);
		}

		[Fact]
		public void DestroyedGameObjectIsNullOnceTheFrameEnds()
		{
			EngineLoop.Reset();
			var go = new GameObject("doomed");
			object held = go;
			Object.Destroy(go);
			Assert.False(held.IsNull());

			EngineLoop.RunFrame(0.1f);
			Assert.True(held.IsNull());
			Assert.True(UnityObjectExtension_Standard.IsNull(go));
			Assert.False(go.NotNull());
		}
	}

	// Sets the static resource server address, which the engine-loop tests of other files may read.
	[Collection("Engine")]
	public class SolnemexPathTests
	{
		[Fact]
		public void MasterDataUrlSitsBesideThePlatformFolderOfTheResourceServer()
		{
			var saved = ZENVITEC.Environment.Path.resourceServerAddress;
			try
			{
				ZENVITEC.Environment.Path.resourceServerAddress = "127.0.0.1:8000/assets/";
				var url = ZENVITEC.Environment.Path.ToServerResourceUrl(ZENVITEC.Environment.Path.masterDataZipFilePath);
				Assert.Equal("http://127.0.0.1:8000/assets/Android/../master.zip", url);
				Assert.Equal("http://127.0.0.1:8000/assets/master.zip", new System.Uri(url).AbsoluteUri);
			}
			finally
			{
				ZENVITEC.Environment.Path.resourceServerAddress = saved;
			}
		}
	}
}
