using System;
using System.Collections.Generic;
using System.IO;
using HeliChain;

namespace HeliChain.Tests
{
    /// <summary>
    /// A level built as Game1.InitLevel builds it and stepped as Game1.Update steps it, at 60 frames
    /// a second, without a window.
    /// </summary>
    class World
    {
        public readonly Game1 Game = new Game1();
        public readonly List<Sprite> Sprites = new List<Sprite>();

        public World(string levelFile)
        {
            Sound.Init();
            PhysicEngine.Reset();
            LevelLoader level = LevelLoader.Load(levelFile);
            foreach (LevelLoader.Entity entity in level.Entitys)
                Sprites.Add(level.EntityFactory(entity, Game, PhysicEngine.Physics));
        }

        /// <summary>A level of the given entity lines, in a file of its own.</summary>
        public static World Of(string entities)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<LevelLoader><Entitys>" + entities + "</Entitys></LevelLoader>");
            return new World(path);
        }

        public Helicopter Heli { get { return Game.heli; } }

        public void Run(int frames, Action input = null)
        {
            for (int i = 0; i < frames; i++)
            {
                if (input != null) input();
                foreach (Sprite sprite in Sprites)
                    sprite.Update(1000 / 60.0, Game);
                PhysicEngine.Physics.Update(1 / 60f);
            }
        }
    }
}
