/*
 * Loads the built scenes and drives them by commands, clicks and simulated time, checking what the
 * opening page, bubbles, music, background, test cubes and developer panel show at set moments.
 * Most samples fall mid-animation, so those assertions take a range, and exact values are read
 * only once an animation is done.
 */
using System;
using System.Linq;
using Landador.Event;
using Landador.Example;
using Landador.Game;
using Landador.Sound;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Landador.Tests
{
    public class SceneTests : Play
    {
        [Fact]
        public void OpeningShowsAFreshScoreAndItsButtonsStartTheGameOrQuit()
        {
            // A score left from an earlier game must read 0 once Opening loads.
            Score.currentScore = 3;
            Load("Opening");
            Assert.Equal("Score: 0", Find<Text>("Score").text);

            Do("press Exit");
            Assert.True(Engine.quitRequested);
            Do("press Start");
            Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AClickedBubbleGivesWayToAReplacementThatGrowsShakesAndFadesUnlessItHasNoSprite()
        {
            Load("Opening");
            GameObject bubble = Find("Bubble0");
            GameObject other = Find("Bubble1");
            // Giving Bubble1 a replacement with no SpriteRenderer makes its click log the error
            // and leave the bubble's renderer and collider on.
            other.GetComponent<BubbleEffect>().replacementPrefab = new GameObject("Empty");
            string output = Output(() => Click(3, -2));
            Assert.Contains("Error: The replacement prefab does not have a SpriteRenderer.", output);
            Assert.True(other.GetComponent<SpriteRenderer>().enabled);
            Assert.True(other.GetComponent<BoxCollider2D>().enabled);

            // World (-3, -2) is pixel (500, 300), over Bubble0; the pop replacement appears at
            // that point.
            Click(-3, -2);
            Assert.False(bubble.GetComponent<SpriteRenderer>().enabled);
            Assert.False(bubble.GetComponent<BoxCollider2D>().enabled);
            GameObject pop = Engine.All().Last(go => go.name == "BubblePop");
            Assert.Equal(new Vector3(-3, -2, 0), pop.transform.position);
            // Sampled along the replacement's life: near scale 2 by 0.9 s, shaking about x = -3 by
            // 1.3 s, partly faded by 1.8 s, and gone together with the bubble by 2.3 s.
            Wait(0.9f);
            Assert.InRange(pop.transform.localScale.x, 1.85f, 2);
            Wait(0.4f);
            Assert.InRange(pop.transform.position.x, -3.1f, -2.9f);
            Assert.NotEqual(new Vector3(-3, -2, 0), pop.transform.position);
            Wait(0.5f);
            Assert.InRange(pop.GetComponent<SpriteRenderer>().color.a, 0.01f, 0.99f);
            Wait(0.5f);
            Assert.True(pop == null);
            Assert.True(bubble == null);
        }

        [Fact]
        public void AppTicksSoundMgrWhichLoopsTheMusicAndFadesToTheNextClip()
        {
            string output = Output(() => Load("GameScene"));
            Assert.Contains("[sound] Music plays, looping, at volume 1", output);
            AudioSource music = Find("SoundMgr").GetComponent<AudioSource>();

            // At 0.5 s the old clip still plays at about half volume, at 1.2 s the new one is in
            // at about 0.2, and by 2.2 s it holds the 0.5 passed and loops.
            SoundMgr.Inst.PlayBgm(new AudioClip { name = "Next" }, 0.5f, 1, 1);
            Wait(0.5f);
            Assert.Equal("Music", music.clip.name);
            Assert.InRange(music.volume, 0.4f, 0.6f);
            Wait(0.7f);
            Assert.Equal("Next", music.clip.name);
            Assert.InRange(music.volume, 0.1f, 0.3f);
            Wait(1);
            Assert.Equal(0.5f, music.volume);
            Assert.True(music.loop);
        }

        [Fact]
        public void TheBackgroundRunsItsTimeFasterOnAClickOrALevelTakesTheColourAndFollowsTheGame()
        {
            Load("GameScene");
            var shader = Find<BackgroundShaderTime>("Background");
            Material material = shader.backgroundMaterial;
            float time = material.GetFloat("_CustomTime");
            Wait(1);
            // _CustomTime follows game time at about one unit per second while nothing speeds it
            // up.
            Assert.InRange(material.GetFloat("_CustomTime") - time, 0.95f, 1.05f);

            Do("press Survival");
            Wait(1.5f);
            Assert.Equal(1, shader.blur.color.a);
            Assert.Equal(0.25f, material.GetFloat("_WaveHeight"));

            // A click on cell (0, 0) raises the shader's speed to near 2, and 0.6 s later the
            // background tint is full in the channel of that cube's new colour, at alpha 0.01.
            Click(0.5f, 0.5f);
            Assert.InRange(shader.speed, 1.9f, 2);
            ColorType colorType = Board()[Vector2Int.zero];
            Wait(0.6f);
            Color tint = shader.backgorund.color;
            Assert.Equal(new[] { colorType == ColorType.Red, colorType == ColorType.Green, colorType == ColorType.Blue }, new[] { tint.r == 1, tint.g == 1, tint.b == 1 });
            Assert.InRange(tint.a, 0.0099f, 0.0101f);

            // Stopping the game undoes survival's blur and wave height.
            EventMgr.Inst.Dispatch(EventEnum.StopGame);
            Wait(1.1f);
            Assert.Equal(0, shader.blur.color.a);
            Assert.Equal(0.5f, material.GetFloat("_WaveHeight"));

            Do("press Start");
            Wait(0.4f);
            Assert.InRange(shader.speed, 1.8f, 2);
        }

        [Fact]
        public void KeyTPlacesTestCubesAtTheCentreThenNextToPlacedOnes()
        {
            Load("GameScene");
            Do("key T");
            Do("key T");

            // The first test cube lands on the centre of cell (0, 0), the second one step away in
            // x or y, and the grid counts both as occupied.
            var placed = Engine.All().Where(go => go.name == "TestCube" && go.activeSelf).Select(go => go.transform.position).ToList();
            Assert.Equal(2, placed.Count);
            Assert.Equal(new Vector3(0.5f, 0.5f, 0), placed[0]);
            Assert.Equal(1, Math.Abs(placed[1].x - placed[0].x) + Math.Abs(placed[1].y - placed[0].y));
            Assert.Equal(2, Find("Grid").GetVar<int>("occupiedGridCount"));
        }

        [Fact]
        public void DeveloperSwapsThePanelsAndCloseWorksOnlyOnceItsPanelIsShown()
        {
            Load("GameScene");
            var startPanel = Find<CanvasGroup>("StartPanel");
            var developerPanel = Find<CanvasGroup>("DeveloperPanel");
            // Press returns whether the button acted; Close does nothing until the developer panel
            // has finished fading in, here between 0.4 and 0.8 s.
            Assert.False(Host.Press("Close"));

            Do("press Developer");
            Wait(0.4f);
            Assert.Equal(0, startPanel.alpha);
            Assert.False(Host.Press("Close"));
            Wait(0.4f);
            Assert.Equal(1, developerPanel.alpha);

            Do("press Close");
            Wait(0.7f);
            Assert.Equal(1, startPanel.alpha);
            Assert.Equal(0, developerPanel.alpha);
            Assert.False(Host.Press("Close"));
        }
    }
}
