/*
 * Describes one level (its name, water level, goal rectangle and entity list) and reads or writes
 * it as XML through XmlSerializer, which handles the public fields. Load reads a file with DTD
 * processing off and no resolver. EntityFactory then turns each entity into a sprite in the given
 * physics world, and Game1 keeps the helicopter it creates.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.IO;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics;

namespace HeliChain
{
    public class LevelLoader
    {
        public string Name = "LevelName";
        public enum EntityType
        {
            Rect,
            Polygon,
            Circle,
            Heli,
            Weight
            
        }

        /// <summary>
        /// A flat record of one entity, where the fields that matter depend on type: Rect and
        /// Weight use rect, mass and position, while Heli uses only position.
        /// </summary>
        public struct Entity
        {
            public EntityType type;
            public Vector2 position;            
            public Vector2[] mesh;
            public float mass;
            public Rectangle rect;
            public bool isStatic;


            public Entity(EntityType t, Vector2 p, float m, Vector2[] _mesh, Rectangle r, bool s)
            {
                type = t;
                position = p;
                mesh = _mesh;
                mass = m;
                rect = r;
                isStatic = s;
            }
        }

        public float WaterLevel = 600f;
        public Rectangle goal;        
        /// <summary>
        /// Default entities of a newly made level.
        /// </summary>
        public Entity[] Entitys = new Entity[]{
            new Entity(EntityType.Heli,new Vector2(200,300),-1,null,Rectangle.Empty, false),
            new Entity(EntityType.Circle,Vector2.One,1,null,Rectangle.Empty, true),
            new Entity(EntityType.Rect,Vector2.One,1,null,new Rectangle(10,10,40,40), false)
        };

        public void Save(string filename)
        {
            Stream stream = File.Create(filename);
            XmlSerializer xs = new XmlSerializer(typeof(LevelLoader));
            xs.Serialize(stream, this);            
            stream.Close();
        }

        public static LevelLoader Load(string filename)
        {            
            using (Stream stream = File.OpenRead(filename))
            {
                XmlSerializer xs = new XmlSerializer(typeof(LevelLoader));
                XmlReaderSettings settings = new XmlReaderSettings();
                // With DTDs prohibited and no resolver, a level file cannot pull in outside
                // content while it is read.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                LevelLoader ll= (LevelLoader)xs.Deserialize(XmlReader.Create(stream, settings));
                return ll;
            }
        }

        /// <summary>
        /// Returns null for Circle and Polygon, which InitLevel reports as not created.
        /// </summary>
        internal Sprite EntityFactory(Entity entity, Game1 game1, PhysicsSimulator physicsSimulator)
        {
            switch(entity.type)
            {
                case EntityType.Heli: 
                    // The helicopter loads into the given world and is also stored as game1.heli
                    // for input and the camera.
                    Helicopter h = new Helicopter(entity.position,game1);
                    h.Load(physicsSimulator);
                    game1.heli = h;
                    return h;
                case EntityType.Rect:
                    float[] color = new float[] { 1, 1, 1 };
                    // non-static objects get another color
                    if (!entity.isStatic)
                        color = new float[] { .2f, .5f, .5f };
                    Sprite r = new RectangleSprite(
                        entity.rect.Width,
                        entity.rect.Height,
                        entity.mass,
                        entity.position,
                        entity.isStatic,
                        color);
                    // rect gives the top-left corner, and the body is centered on the rectangle,
                    // replacing the position given to the constructor: rect (10, 10, 40, 40) puts
                    // it at (30, 30). The halves use integer division.
                    r.body.Position = new Vector2(
                        entity.rect.X + entity.rect.Width / 2,
                        entity.rect.Y + entity.rect.Height / 2);
                    return r;

                case EntityType.Weight:
                    // Weights are always dynamic and red, whatever isStatic says.
                    Sprite rect = new RectangleSprite(
                        entity.rect.Width,
                        entity.rect.Height,
                        entity.mass,
                        entity.position,
                        false,
                        new float[] { 1, 0, 0 });
                    rect.body.Position = new Vector2(
                        entity.rect.X + entity.rect.Width / 2,
                        entity.rect.Y + entity.rect.Height / 2);
                    return rect;
            }
            return null;
        }
    }
}
