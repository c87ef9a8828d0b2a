/*
 * Builds small scenes from the shared GameTest helpers (objects, cameras, players and components),
 * steps frames or waits with Until, then checks camera placement and zoom, lights, materials,
 * particles and atlas packing against worked numbers. Each test stands alone and creates
 * everything it checks. Quad makes textured unit quads that mark where each texture lands in the
 * packed atlas. Vec2Eq lets Assert.Equal compare UVs and texture offsets within a small tolerance.
 */
using UnityEngine;
using Xunit;

// J17-J20: cameras, lights, materials, particles and the atlas packer.
public class CameraFxTests : GameTest
{
	// Running at 8 units/s, a plain follower would trail the player by 8; the 5-unit lead to the
	// running side leaves the camera 3 behind. zModify (set by layerSwitch) moves the zoom to -16 + 4.
	[Theory]
	[InlineData(KeyCode.D, -3f)]
	[InlineData(KeyCode.A, 3f)]
	public void J17_CameraScript_FollowsAheadOfRunAndZoomsToDistance(KeyCode eKey, float fOffset)
	{
		MakeGround();
		AIScript player = MakePlayer(Vector3.zero, "Idle_P_", "H_Sprint_P_");
		GameObject cam = MakeCamera(new Vector3(0, 5, -10));
		Add<CameraScript>(cam, c => c.zModify = 4f);
		Frames(1);
		Assert.Equal(-16f, cam.transform.position.z, 0);
		// A single frame of the key is enough here. The ±3 offset checked 300 frames later is the
		// running lead, so the player must still be running then.
		Input.SetKey(eKey, true);
		Frames(1);
		Input.SetKey(eKey, false);
		Frames(300);
		Vector3 p = player.transform.position, c = cam.transform.position;
		Assert.Equal(p.y, c.y, 3);
		// Running right (D), the camera sits 3 to the player's left: it trails by 8 and leads by
		// 5, so 8 - 5 = 3. Precision 0 compares after rounding to whole units.
		Assert.Equal(fOffset, c.x - p.x, 0);
		Assert.Equal(-12f, c.z, 1);
	}

	// The fade quad goes once the player stands in a level (one with the HUD camera), not in the air.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void J17_CameraScript4Fade_FadeGoesWhenPlayerStandsInLevel(bool bLevel)
	{
		MakeGround();
		// The player starts 4 units up, in the air, so the fade has to outlast the fall.
		MakePlayer(new Vector3(0, 4, 0), "Idle_P_");
		GameObject cam = MakeCamera(new Vector3(0, 2, -16));
		GameObject fade = Make("fadeBG", cam.transform);
		fade.AddComponent<MeshRenderer>();
		cam.AddComponent<CameraScript4Fade>();
		if (bLevel)
		{
			Make("InGameHudCamera");
		}
		Frames(2);
		Assert.True(fade);
		Assert.Equal(new Color(0, 0, 0, 1), fade.renderer.material.color);
		Frames(100);
		// A destroyed Unity object converts to false. In a level, both the fade quad and the fade
		// script are gone. Without the HUD camera, both remain.
		Assert.Equal(!bLevel, (bool)fade);
		Assert.Equal(!bLevel, (bool)cam.GetComponent<CameraScript4Fade>());
	}

	[Fact]
	public void J17_BounceBackCamera_KeepsGivenSize()
	{
		GameObject cam = MakeCamera(Vector3.zero);
		BounceBackCamera bb = cam.AddComponent<BounceBackCamera>();
		// The stored size must stay the one handed to SetPrevSize, 5 here, even though the camera
		// now uses SizeForArea.
		bb.SetPrevSize(cam.camera.orthographicSize);
		cam.camera.orthographicSize = bb.SizeForArea;
		Frames(5);
		Assert.Equal(5f, bb.GetStoredSize());
	}

	// The shake stays within its intensity, lasts its duration, and leaves the camera where it was.
	[Fact]
	public void J18_CameraShake_MovesForDurationThenStops()
	{
		Vector3 rest = new Vector3(1, 2, -10);
		CameraShake shake = MakeCamera(rest).AddComponent<CameraShake>();
		Frames(1);
		// The first argument is the duration and the second the intensity. The offset stays within
		// 0.2, and the 5-second shake below has to be cut short by KillCameraShake.
		shake.DoCameraShake(0.5f, 0.2f);
		float fMax = 0f;
		for (int i = 0; i < 20; i++)
		{
			Frames(1);
			fMax = Mathf.Max(fMax, (shake.transform.position - rest).magnitude);
		}
		// The lower bound proves the camera actually moved. The upper bound allows only float
		// slack over the 0.2 intensity.
		Assert.InRange(fMax, 0.001f, 0.2001f);
		Frames(10);
		// Exact equality: the camera is put back at its rest position, not merely near it.
		Assert.Equal(rest, shake.transform.position);
		shake.DoCameraShake(5f, 0.2f);
		Frames(5);
		shake.KillCameraShake();
		Frames(2);
		Assert.Equal(rest, shake.transform.position);
	}

	// A zoomed-in camera (at CustomFieldOfView) goes back to the default field of view and rotation, then rests.
	[Fact]
	public void J18_modifyCameraSettings_ZoomedCameraReturnsToDefaultView()
	{
		GameObject cam = MakeCamera(Vector3.zero);
		cam.camera.fieldOfView = 5f;
		cam.AddComponent<modifyCameraSettings>();
		Frames(1);
		cam.transform.rotation = Quaternion.Euler(0, 30, 0);
		Frames(300);
		// The default view is 12. The small window below it allows an easing approach that stops
		// just short.
		Assert.InRange(cam.camera.fieldOfView, 11.95f, 12f);
		// A dot product above 0.9999 means the rotation is within a fraction of a degree of
		// identity.
		Assert.True(Quaternion.Dot(cam.transform.rotation, Quaternion.identity) > 0.9999f);
		// Once back at the default, the field of view must not change again.
		float fFov = cam.camera.fieldOfView;
		Frames(20);
		Assert.Equal(fFov, cam.camera.fieldOfView);
	}

	// At the default view the camera zooms in while turning to its target, then goes back once.
	[Fact]
	public void modifyCameraSettings_DefaultViewZoomsInOnTargetThenBack()
	{
		GameObject cam = MakeCamera(Vector3.zero);
		cam.camera.fieldOfView = 12f;
		// The target at (10, 0, 10) lies 45 degrees to the right of the camera at the origin.
		Add<modifyCameraSettings>(cam, m => m.target = Make("Target", null, new Vector3(10, 0, 10)).transform);
		Frames(100);
		Assert.InRange(cam.camera.fieldOfView, 5.05f, 11f);
		// After 100 frames the camera has turned toward the target but not past 45 degrees.
		Assert.InRange(cam.transform.rotation.eulerAngles.y, 10f, 45f);
		Assert.True(Until(() => cam.camera.fieldOfView < 5.05f, 300));
		Assert.True(Until(() => cam.camera.fieldOfView > 11.95f, 300));
		Assert.True(Quaternion.Dot(cam.transform.rotation, Quaternion.identity) > 0.9999f);
	}

	[Fact]
	public void J18_ZorroCameraEffects_OrthographicSizeMovesToTargetAndBack()
	{
		GameObject cam = MakeCamera(Vector3.zero);
		cam.camera.orthographicSize = 10f;
		ZorroCameraEffects fx = new ZorroCameraEffects();
		// GetCamera must bind the camera made above, since the zoom calls below change that
		// camera's size.
		fx.GetCamera();
		Frames(1);
		fx.FOVZoom4Menu(4f, 50f, ZorroCameraEffects.eZoomState.eZoomState_ZoomIn);
		// One call moves the size only part of the way from 10 toward 4.
		Assert.InRange(cam.camera.orthographicSize, 4.1f, 9.9f);
		for (int i = 0; i < 100; i++)
		{
			Frames(1);
			fx.FOVZoom4Menu(4f, 50f, ZorroCameraEffects.eZoomState.eZoomState_ZoomIn);
		}
		// Called once per frame, the zoom reaches 4 within 100 frames. Zooming out then returns it
		// to 10.
		Assert.Equal(4f, cam.camera.orthographicSize, 2);
		for (int i = 0; i < 100; i++)
		{
			Frames(1);
			fx.FOVZoom4Menu(10f, 50f, ZorroCameraEffects.eZoomState.eZoomState_ZoomOut);
		}
		Assert.Equal(10f, cam.camera.orthographicSize, 2);
	}

	// The glow is a 12-sided fan with a radial gradient; its radius and emission flicker within their ranges.
	[Fact]
	public void J19_TorchGlow_BuildsGlowAndFlickers()
	{
		TorchGlow torch = Make("Torch", null, new Vector3(3, 2, 0)).AddComponent<TorchGlow>();
		Frames(1);
		Mesh m = torch.GetComponent<MeshFilter>().mesh;
		// A 12-sided fan needs 1 centre vertex plus 12 rim vertices (13 in all), and 12 triangles
		// of 3 indices (36 in all).
		Assert.Equal(13, m.vertices.Length);
		Assert.Equal(36, m.triangles.Length);
		Material mat = torch.GetComponent<MeshRenderer>().sharedMaterial;
		Assert.Equal("Transparent/VertexLit", mat.shader.name);
		Texture2D tex = (Texture2D)mat.mainTexture;
		// The centre texel holds the full torch colour and the corner is fully transparent, which
		// shows the gradient runs outward.
		Assert.Equal(torch.torchColor, tex.GetPixel(64, 64));
		Assert.Equal(0f, tex.GetPixel(0, 0).a);
		System.Collections.Generic.HashSet<float> radii = new System.Collections.Generic.HashSet<float>();
		for (int i = 0; i < 50; i++)
		{
			Frames(1);
			// Vertex 4 is on the rim, so its distance from the centre is the current radius, about
			// 5 with its flicker.
			float r = torch.GetComponent<MeshFilter>().mesh.vertices[4].magnitude;
			Assert.InRange(r, 4.899f, 5.151f);
			radii.Add(r);
		}
		// More than one distinct radius over 50 frames shows the radius changes.
		Assert.True(radii.Count > 1);
		Color e = torch.GetComponent<MeshRenderer>().sharedMaterial.GetColor("_Emission");
		Assert.NotEqual(torch.torchColor, e);
		// The emission's red lies between the torch colour and 20% of the way to the variant
		// colour, with 1e-4 float slack.
		Assert.InRange(e.r, torch.torchColor.r, Mathf.Lerp(torch.torchColor.r, torch.variantColor.r, 0.2f) + 1e-4f);
	}

	// On a turned and stretched torch the glow still lies on a circle of its range; switched off and on, it is built again.
	[Fact]
	public void TorchGlow_TurnedTorchKeepsItsCircleAndComesBackAfterSwitchingOff()
	{
		GameObject go = Make("Torch", null, new Vector3(3, 2, 0));
		go.transform.rotation = Quaternion.Euler(0, 0, 90);
		go.transform.localScale = new Vector3(2, 1, 1);
		TorchGlow torch = go.AddComponent<TorchGlow>();
		Frames(1);
		Transform probe = Make("Probe", go.transform).transform;
		foreach (Vector3 v in go.GetComponent<MeshFilter>().mesh.vertices)
		{
			// The probe turns each local vertex into a world point. Despite the 90-degree turn and
			// the x stretch of 2, rim points stay about 5 from the torch and the centre stays on
			// it.
			probe.localPosition = v;
			Assert.InRange(Vector3.Distance(probe.position, go.transform.position), v == Vector3.zero ? 0f : 4.899f, v == Vector3.zero ? 0f : 5.151f);
		}
		go.active = false;
		Frames(1);
		go.active = true;
		// Logged captures the log during these frames. Reactivating must rebuild the glow without
		// errors.
		Assert.DoesNotContain("Error", Logged(() => Frames(5)));
		Assert.Equal(13, go.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Equal(torch.torchColor, ((Texture2D)go.GetComponent<MeshRenderer>().sharedMaterial.mainTexture).GetPixel(64, 64));
	}

	[Fact]
	public void J19_LightFlicker_ChangesEmissionEveryWait()
	{
		GameObject target = Make("Lamp");
		Material mat = target.AddComponent<MeshRenderer>().material;
		Make("Flicker").AddComponent<LightFlicker>().target = target;
		Frames(11);
		Color a = mat.GetColor("_Emission");
		Assert.NotEqual(new Color(0, 0, 0, 0), a);
		Assert.InRange(a.r, 0f, 0.25f);
		// The emission is grey: equal red, green and blue.
		Assert.True(a.r == a.g && a.g == a.b);
		Frames(11);
		Assert.NotEqual(a, mat.GetColor("_Emission"));
	}

	[Fact]
	public void J19_UVScroller_ScrollsAndWrapsOffset()
	{
		GameObject go = Make("Water");
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		go.AddComponent<UVScroller>().speed = new Vector2(0.5f, 0.25f);
		// Eight frames of 0.125 s make one second, so the offset equals the speed, (0.5, 0.25).
		Frames(8, 0.125f);
		Assert.Equal(new Vector2(0.5f, 0.25f), (Vector2)r.sharedMaterial.mainTextureOffset, new Vec2Eq());
		Frames(16, 0.125f);
		// After three seconds in total, x = 1.5 wraps to 0.5 and y = 0.75 stays as is.
		Assert.Equal(new Vector2(0.5f, 0.75f), (Vector2)r.sharedMaterial.mainTextureOffset, new Vec2Eq());
	}

	// modifyShader hands each layer_2 object a fadeObject; doStuff fades the layer out (fade shader,
	// then hidden) and back in (shown, original material back).
	[Fact]
	public void J19_modifyShader_FadesLayerOutAndBackIn()
	{
		Texture2D tex = new Texture2D(4, 4);
		GameObject[] trees = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			trees[i] = Make("Tree" + i);
			trees[i].tag = "layer_2";
			trees[i].AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = tex };
		}
		modifyShader layer = Make("Layers").AddComponent<modifyShader>();
		Frames(2);
		layer.doStuff();
		Frames(26);
		// Midway through the fade, the material has switched to the fade shader but keeps the
		// tree's texture and has partial alpha.
		Material mid = trees[1].renderer.sharedMaterial;
		Assert.Equal("Transparent/Vertex Colored", mid.shader.name);
		Assert.Same(tex, mid.mainTexture);
		Assert.InRange(mid.color.a, 0.3f, 0.7f);
		Frames(30);
		Assert.False(trees[0].active || trees[1].active);
		Assert.False(layer.layerShowing);
		// A second doStuff reverses the fade. The trees are active again on the next frame, and
		// the original Diffuse material with alpha 1 returns by the end.
		layer.doStuff();
		Frames(1);
		Assert.True(trees[0].active && trees[1].active);
		Frames(55);
		Assert.Equal("Diffuse", trees[0].renderer.sharedMaterial.shader.name);
		Assert.Equal(1f, trees[0].renderer.sharedMaterial.color.a);
		Assert.True(layer.layerShowing);
	}

	[Fact]
	public void J20_SetBloodFX_EmitsToFacingSide()
	{
		// A material with no shader serves only as an identity marker for the Assert.Same checks.
		Material inverted = new Material((Shader)null);
		ParticleEmitter[] fx = new ParticleEmitter[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = Make("Blood", null, new Vector3(1, 2, 0));
			// The second emitter is turned 180 degrees so that it faces left.
			go.transform.rotation = Quaternion.Euler(0, i * 180, 0);
			fx[i] = go.AddComponent<ParticleEmitter>();
			go.AddComponent<ParticleRenderer>();
			go.AddComponent<SetBloodFX>().invertedBlood = inverted;
		}
		Frames(1);
		Particle right = fx[0].particles[0], left = fx[1].particles[0];
		Assert.Single(fx[0].particles);
		Assert.InRange(right.velocity.x, 3f, 5f);
		Assert.InRange(right.velocity.y, -2.5f, -0.5f);
		// The spin's sign flips with the facing side: +60 to the right, -60 to the left.
		Assert.Equal(60f, right.angularVelocity);
		Assert.NotSame(inverted, fx[0].renderer.sharedMaterial);
		Assert.InRange(left.velocity.x, -5f, -3f);
		Assert.Equal(-60f, left.angularVelocity);
		// Only the left-facing spray uses the inverted material.
		Assert.Same(inverted, fx[1].renderer.sharedMaterial);
		Assert.Equal(new Vector3(1, 2, 0), left.position);
	}

	/// <summary>
	/// A unit quad with UVs over the whole texture. Its nSize-square texture has a red texel at (0,
	/// 0), so the texture's corner can be found in the atlas.
	/// </summary>
	static GameObject Quad(Transform parent, float x, int nSize, string sTag = "Untagged")
	{
		GameObject go = Make("Art", parent, new Vector3(x, 0, 0));
		go.tag = sTag;
		go.AddComponent<MeshFilter>().mesh = new Mesh
		{
			vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) },
			uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
			triangles = new[] { 0, 2, 1, 2, 3, 1 }
		};
		Texture2D tex = new Texture2D(nSize, nSize);
		tex.SetPixel(0, 0, Color.red);
		go.AddComponent<MeshRenderer>().material.mainTexture = tex;
		return go;
	}

	// Textures 64, 32 and 32 wide pack side by side into a 128 x 64 atlas. The two plain quads are
	// combined into one mesh; the NightTorch one stays, on the atlas material with its UVs moved.
	[Fact]
	public void J20_PackChildArtwork_PacksAtlasAndCombinesMeshes()
	{
		GameObject root = Make("Level Art");
		GameObject a = Quad(root.transform, 0, 64), b = Quad(root.transform, 10, 32), torch = Quad(root.transform, 20, 32, "NightTorch");
		root.AddComponent<PackChildArtwork>();
		Frames(2);
		GameObject combined = root.transform.FindChild("Combined Mesh").gameObject;
		Mesh m = combined.GetComponent<MeshFilter>().mesh;
		Texture2D atlas = (Texture2D)combined.renderer.sharedMaterial.mainTexture;
		Assert.Equal(128, atlas.width);
		Assert.Equal(64, atlas.height);
		// Red at (64, 0) is the first 32-pixel texture's corner, placed just right of the 64-pixel
		// one.
		Assert.Equal(Color.red, atlas.GetPixel(64, 0));
		Assert.Equal(8, m.vertices.Length);
		// The second quad's indices are shifted by its 4 vertices.
		Assert.Equal(new[] { 0, 2, 1, 2, 3, 1, 4, 6, 5, 6, 7, 5 }, m.triangles);
		// b's quad sits at x 10 and its right vertices at local x 1, so 10 + 1 = 11 in the root's
		// space.
		Assert.Equal(11f, m.vertices[7].x, 3);
		// a's UV (1, 1) maps to (64/128, 64/64) = (0.5, 1).
		Assert.Equal(new Vector2(0.5f, 1f), m.uv[3], new Vec2Eq());
		// b's UV (1, 1) maps to ((64 + 32)/128, 32/64) = (0.75, 0.5).
		Assert.Equal(new Vector2(0.75f, 0.5f), m.uv[7], new Vec2Eq());
		Assert.False(a.active || b.active);
		Assert.True(torch.active);
		Assert.Same(combined.renderer.sharedMaterial, torch.renderer.sharedMaterial);
		// The torch texture follows b's, so its UV (1, 1) maps to ((96 + 32)/128, 32/64) = (1,
		// 0.5).
		Assert.Equal(new Vector2(1f, 0.5f), torch.GetComponent<MeshFilter>().mesh.uv[3], new Vec2Eq());
	}

	// Without batching, the plain quads keep their meshes and take the atlas material that their UVs now point into.
	[Fact]
	public void PackChildArtwork_UnbatchedQuadsTakeTheAtlasMaterial()
	{
		GameObject root = Make("Level Art");
		GameObject a = Quad(root.transform, 0, 64), b = Quad(root.transform, 10, 32);
		Add<PackChildArtwork>(root, p => p.batchGeometry = false);
		Frames(2);
		Assert.True(a.active && b.active);
		Assert.Null(root.transform.FindChild("Combined Mesh"));
		Assert.Same(a.renderer.sharedMaterial, b.renderer.sharedMaterial);
		// Red at (64, 0) shows that b's texture sits in the shared atlas the quads now use.
		Assert.Equal(Color.red, ((Texture2D)a.renderer.sharedMaterial.mainTexture).GetPixel(64, 0));
	}

	/// <summary>
	/// Equality is a distance under 1e-4. The constant hash code keeps any two near-equal vectors
	/// in the same bucket, so hashing agrees with Equals.
	/// </summary>
	class Vec2Eq : System.Collections.Generic.IEqualityComparer<Vector2>
	{
		public bool Equals(Vector2 a, Vector2 b) { return Vector2.Distance(a, b) < 1e-4f; }
		public int GetHashCode(Vector2 v) { return 0; }
	}
}
